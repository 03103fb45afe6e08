/*
 * Wraps a TweenPosition to move this object from its current local position to a given one; the
 * delayed overload starts the tween by enabling it instead of calling PlayForward, and
 * DisableObject drops finish callbacks, stops the tween and destroys the object.
 */
using UnityEngine;

public class MenuTween : MonoBehaviour {
    private TweenPosition tweenPos;
    private AnimationCurve curve;

    private void Awake() {
        tweenPos = gameObject.GetComponent<TweenPosition>();
        curve = tweenPos.animationCurve;
    }

    public void TweenTo(Vector3 tweenToPosition) {
        tweenPos.from = gameObject.transform.localPosition;
        tweenPos.to = tweenToPosition;
        tweenPos.PlayForward();
    }

    public void TweenTo(Vector3 tweenToPosition, float delay) {
        tweenPos.from = gameObject.transform.localPosition;
        tweenPos.to = tweenToPosition;
        tweenPos.delay = delay;
        tweenPos.enabled = true;
    }

    public void DisableObject() {
        tweenPos.onFinished.Clear();
        tweenPos.enabled = false;
        Destroy(gameObject);
    }
}
