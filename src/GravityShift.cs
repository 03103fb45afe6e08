/*
 * Flips the sign of global gravity's y when triggered, at most once per two seconds, and counts
 * each flip on Cado; every frame it turns toward upright or upside down to match gravity.
 */
using UnityEngine;

public class GravityShift : MonoBehaviour, ITriggerBehavior {
    private const float MinTimeTrigger = 2f;
    private float minNextTimeTrigger;
    private Cado cado;

    void Awake() {
        cado = GameManager.Instance.CadoObject.GetComponent<Cado>();
        transform.rotation = Quaternion.Euler(0,0,0);
    }

    void Update() {
        // The blend factor grows with Time.time and Lerp clamps it at 1, so after about 125
        // seconds the rotation snaps straight to the target.
        transform.rotation = (Physics.gravity.y < 0) ? Quaternion.Lerp(transform.rotation, Quaternion.Euler(0, 0, 0), 0.008f * Time.time)
            : Quaternion.Lerp(transform.rotation, Quaternion.Euler(0, 0, -180), 0.008f * Time.time);
    }
    

    public void Trigger() {
        if (Time.time > minNextTimeTrigger) {
            Debug.Log("trigger");
            minNextTimeTrigger = Time.time + MinTimeTrigger;
            Physics.gravity = new Vector3(Physics.gravity.x, Physics.gravity.y * -1, Physics.gravity.z);
            cado.IncrementGravityShift();
        }
    }
}
