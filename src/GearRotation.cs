/*
 * Spins this object about its local up axis at speed degrees per second, scaled by normalizedInput
 * × 5 when isControlled.
 */
using UnityEngine;

public class GearRotation : MonoBehaviour {
    public float speed;
    public bool isControlled;
    public float normalizedInput;

    void Update() {
        if(isControlled) {
            transform.Rotate(Vector3.up, speed * Time.deltaTime * normalizedInput * 5);
        } else {
            transform.Rotate(Vector3.up, speed * Time.deltaTime);
        }
    }
}
