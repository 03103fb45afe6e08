/*
 * Triggering this portal tells GameManager the current level is completed; its other Unity
 * callbacks do nothing.
 */
using UnityEngine;

public class PortalBehavior : MonoBehaviour, ITriggerBehavior {
    private void Awake() {
    }

    private void Start() {

    }

    private void Update() {

    }

    private void OnGUI() {
    }

    public void Trigger() {
        GameManager.Instance.LevelCompleted();
    }
}
