using UnityEngine;

/// <summary>
/// Plays a value from t = 0 to Duration, one frame's time each Update, then stops.
/// </summary>
public abstract class TweenBase<T> : MonoBehaviour {
    public float Duration;

    private float time;
    private bool stopped;

    protected abstract T GetValue(float t);

    protected abstract void SetValue(T value);

    private void Update() {
        if(stopped)
            return;
        time = Mathf.Clamp(time + Time.deltaTime, 0, Duration);
        SetValue(GetValue(time));
        stopped = time >= Duration;
    }

    /// <summary>
    /// Sets the end value at once and stops.
    /// </summary>
    public void SnapToEnd() {
        time = Duration;
        SetValue(GetValue(time));
        stopped = true;
    }
}
