using UnityEngine;

/// <summary>
/// Moves localPosition from where it was at Awake to Target over Duration.
/// </summary>
public class TweenToTarget : TweenBase<Vector3> {
    public Vector3 Target;

    private Vector3 startPos;

    private void Awake() {
        startPos = transform.localPosition;
    }

    protected override Vector3 GetValue(float t) {
        return Vector3.Lerp(startPos, Target, Duration > 0 ? t / Duration : 1);
    }

    protected override void SetValue(Vector3 value) {
        transform.localPosition = value;
    }
}
