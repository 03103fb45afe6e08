/*
 * Offsets this object's local position by three animation curves, one per axis, sampled through
 * the TweenBase GetValue and SetValue overrides. Awake captures the starting local position,
 * inverts the top parent's scale so a curve value is not magnified by that parent, and stretches
 * Duration to cover the longest curve. SetValue then adds the scaled per-axis sample to the
 * captured start.
 */
using UnityEngine;

public class AnimationCurvePositionTween : TweenBase<Vector3> {

    private Vector3 startPos;
    private Vector3 localScale;
    public AnimationCurve CurvePosX;
    public AnimationCurve CurvePosY;
    public AnimationCurve CurvePosZ;

    private void Awake() {
        localScale = transform.TopParent().localScale;
        
        if(localScale.x <= 0 || localScale.y <= 0 || localScale.z <= 0)
            localScale = new Vector3(1f,1f,1f);

        // Example: a top parent scaled (2, 2, 0.5) gives factors (0.5, 0.5, 2); any non-positive
        // axis resets all three to 1 first, which also avoids dividing by zero.
        localScale = new Vector3(1/localScale.x, 1/localScale.y, 1/localScale.z);

        // Captured once, so every SetValue offsets from this position instead of accumulating.
        startPos = transform.localPosition;
        UpdateDuration(ref CurvePosX);
        UpdateDuration(ref CurvePosY);
        UpdateDuration(ref CurvePosZ);
    }

    protected override Vector3 GetValue(float t) {
        return new Vector3(CurvePosX.Evaluate(t),CurvePosY.Evaluate(t),CurvePosZ.Evaluate(t));
    }

    protected override void SetValue(Vector3 value) {
        transform.localPosition = startPos + new Vector3(value.x*localScale.x, value.y*localScale.y, value.z*localScale.z);
    }

    /// <summary>
    /// Duration grows to the longest curve's last key time and never shrinks; null curves and
    /// curves without keys are skipped.
    /// </summary>
    private void UpdateDuration(ref AnimationCurve animationCurve) {
        if(animationCurve == null || animationCurve.length == 0)
            return;
        if(animationCurve[animationCurve.length - 1].time > Duration)
            Duration = animationCurve[animationCurve.length - 1].time;
    }
}
