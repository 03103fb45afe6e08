// Replacement for NGUI: the widgets, button events, position tween and helpers that the scripts
// call, working on the engine stand-in's objects. It draws nothing.
using System.Collections.Generic;
using UnityEngine;

public class UILabel : MonoBehaviour {
    public string text = "";
}

public class UITexture : MonoBehaviour {
}

public class UI2DSprite : MonoBehaviour {
    public Sprite nextSprite;
    public int depth;
}

public class EventDelegate {
    public delegate void Callback();

    private readonly Callback callback;

    public EventDelegate(Callback callback) {
        this.callback = callback;
    }

    public static void Execute(List<EventDelegate> list) {
        foreach(var eventDelegate in list.ToArray())
            eventDelegate.callback();
    }
}

/// <summary>Runs its onClick delegates when it gets the OnClick message.</summary>
public class UIButton : MonoBehaviour {
    public List<EventDelegate> onClick = new List<EventDelegate>();

    private void OnClick() {
        if(enabled)
            EventDelegate.Execute(onClick);
    }
}

/// <summary>
/// While enabled: after the delay, moves localPosition from `from` to `to` along the curve over
/// the duration, then runs onFinished and disables itself.
/// </summary>
public class TweenPosition : MonoBehaviour {
    public Vector3 from;
    public Vector3 to;
    public float delay;
    public float duration = 1;
    public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0, 0, 0, 1), new Keyframe(1, 1, 1, 0));
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    private float elapsed;

    private void Update() {
        elapsed += Time.deltaTime;
        if(elapsed < delay)
            return;
        var factor = duration > 0 ? Mathf.Clamp01((elapsed - delay) / duration) : 1;
        transform.localPosition = Vector3.LerpUnclamped(from, to, animationCurve.Evaluate(factor));
        if(factor >= 1) {
            EventDelegate.Execute(onFinished);
            enabled = false;
        }
    }

    private void OnDisable() {
        elapsed = 0;
    }

    public void PlayForward() {
        enabled = true;
    }

    public void ResetToBeginning() {
        elapsed = 0;
        transform.localPosition = from;
    }

    internal override Component Clone() {
        var clone = (TweenPosition) base.Clone();
        clone.onFinished = new List<EventDelegate>(onFinished);
        return clone;
    }
}

public static class NGUITools {
    /// <summary>A copy of the prefab under the parent, at local zero with scale one.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab) {
        var child = (GameObject) Object.Instantiate(prefab, Vector3.zero, Quaternion.identity);
        child.transform.parent = parent.transform;
        child.transform.localPosition = Vector3.zero;
        child.transform.localRotation = Quaternion.identity;
        child.transform.localScale = Vector3.one;
        child.layer = parent.layer;
        return child;
    }
}

public class UICamera : MonoBehaviour {
    private static UICamera current;

    public static Camera mainCamera {
        get { return current ? current.camera : null; }
    }

    private void Awake() {
        current = this;
    }
}

public static class RealTime {
    public static float time {
        get { return Time.time; }
    }
}
