// Replacement for GoKit: Go.to runs a tween of localPosition and localRotation each frame, after
// its delay, eased, until it is done or its transform is destroyed.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This stub keeps only four ease types, while GoKit's own GoEaseType has many more, such as the
/// In, Out and InOut forms of each curve.
/// </summary>
public enum GoEaseType {
    Linear,
    BackIn,
    BackOut,
    SineOut
}

public class GoTweenConfig {
    internal float delay;
    internal GoEaseType easeType;
    internal Vector3? position;
    internal Quaternion? rotation;

    public GoTweenConfig setDelay(float seconds) {
        delay = seconds;
        return this;
    }

    public GoTweenConfig localPosition(Vector3 target) {
        position = target;
        return this;
    }

    public GoTweenConfig localRotation(Quaternion target) {
        rotation = target;
        return this;
    }

    public GoTweenConfig setEaseType(GoEaseType ease) {
        easeType = ease;
        return this;
    }
}

public class GoTween {
    internal Transform target;
    internal float duration;
    internal GoTweenConfig config;
    internal float elapsed;
    internal Vector3 startPosition;
    internal Quaternion startRotation;

    /// <summary>Advances the tween; false once it is done.</summary>
    internal bool Advance(float deltaTime) {
        if(!target)
            return false;
        var wasWaiting = elapsed < config.delay;
        elapsed += deltaTime;
        if(elapsed < config.delay)
            return true;
        if(wasWaiting) {
            startPosition = target.localPosition;
            startRotation = target.localRotation;
        }
        var t = duration > 0 ? Mathf.Clamp01((elapsed - config.delay) / duration) : 1;
        var eased = Ease(config.easeType, t);
        if(config.position.HasValue)
            target.localPosition = Vector3.LerpUnclamped(startPosition, config.position.Value, eased);
        if(config.rotation.HasValue)
            target.localRotation = new Quaternion(System.Numerics.Quaternion.Slerp(startRotation.ToNumerics(), config.rotation.Value.ToNumerics(), eased));
        return t < 1;
    }

    private static float Ease(GoEaseType ease, float t) {
        const float overshoot = 1.70158f;
        switch(ease) {
            case GoEaseType.BackIn:
                return t * t * ((overshoot + 1) * t - overshoot);
            case GoEaseType.BackOut:
                t -= 1;
                return t * t * ((overshoot + 1) * t + overshoot) + 1;
            case GoEaseType.SineOut:
                return (float) Math.Sin(t * Math.PI / 2);
            default:
                return t;
        }
    }
}

/// <summary>Its one object in the scene runs every tween each frame.</summary>
public class Go : MonoBehaviour {
    private static Go instance;
    private readonly List<GoTween> tweens = new List<GoTween>();

    public static GoTween to(Transform target, float duration, GoTweenConfig config) {
        if(!instance)
            instance = new GameObject("GoKit").AddComponent<Go>();
        var tween = new GoTween { target = target, duration = duration, config = config };
        instance.tweens.Add(tween);
        return tween;
    }

    private void Update() {
        foreach(var tween in tweens.ToArray())
            if(!tween.Advance(Time.deltaTime))
                tweens.Remove(tween);
    }
}
