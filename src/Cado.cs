/*
 * The player's ball keeps its win and counter fields and plays its two clips through AudioManager.
 * On a trigger contact it runs the other collider's ITriggerBehavior, if it has one.
 */
using UnityEngine;

/// <summary>
/// The player's ball. Touching an object fires that object's ITriggerBehavior.
/// </summary>
public class Cado : MonoBehaviour {
    public bool didWin;
    public bool isDieng;
    public Star StarComponent;
    public AudioClip PickupStarSound;
    public AudioClip OpenLockSound;
    public int DoorsOpened;
    public int GravityShifts;

    public void PlayPickupStarSound() {
        AudioManager.Instance.PlaySound(PickupStarSound, 1, 1);
    }

    public void PlayOpenLockSound() {
        AudioManager.Instance.PlaySound(OpenLockSound, 1, 1);
    }

    public void IncrementDoorOpen() {
        DoorsOpened++;
    }

    public void IncrementGravityShift() {
        GravityShifts++;
    }

    private void OnTriggerEnter(Collider other) {
        // GetComponent with an interface type finds any component that implements it; when there
        // is none, nothing happens.
        var triggerBehavior = other.GetComponent<ITriggerBehavior>();
        if(triggerBehavior != null)
            triggerBehavior.Trigger();
    }
}
