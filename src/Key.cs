/*
 * Triggering fires the door-open event, restarts the Door-tagged object's and this key's
 * animations, counts the opening on Cado and plays the unlock sound.
 */
using UnityEngine;

public class Key : MonoBehaviour, ITriggerBehavior {
	public void Trigger() {
	    EventManager.Instance.OnDoorOpen();
        GameObject.FindGameObjectWithTag("Door").GetComponent<AnimationScript>().Restart();
        GetComponent<AnimationScript>().Restart();
        GameObject.Find("Cado").GetComponent<Cado>().IncrementDoorOpen();
	    GameManager.Instance.CadoObject.GetComponent<Cado>().PlayOpenLockSound();
	}

}
