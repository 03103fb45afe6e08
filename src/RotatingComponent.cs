using UnityEngine;

public class RotatingComponent : MonoBehaviour {
    public Vector3 RotateAxis;
    public Vector3 RotateTarget;
    public float Speed = 5;

    private void Awake() {

    }

    private void Start() {}

    // Update is called once per frame
    private void Update() {
        // Check if a target was defined for looped rotation - if not just rotate it in place!
        if(RotateTarget == Vector3.zero) {
            transform.Rotate(-RotateAxis, Speed * Time.deltaTime);
            return;
        }
        // A target exactly at the world origin counts as none, so nothing orbits the origin.
        transform.RotateAround(RotateTarget, RotateAxis, Speed * Time.deltaTime);
    }
}
