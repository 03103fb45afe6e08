/*
 * A collectible star whose texture reflects the current level's saved value: silver when it is 2,
 * gold otherwise. Triggering marks it collected, restarts its animation and plays the pickup
 * sound.
 */
using UnityEngine;

public class Star : MonoBehaviour, ITriggerBehavior {
    public bool IsCollected;

    private void Awake() {
        UpdateTexture();
    }

    public void UpdateTexture() {
        if(GameManager.Instance.LevelValues[GameManager.Instance.CurrentLevel] == 2)
            GetComponent<Renderer>().material.mainTexture = GameManager.Instance.silverStarTexture;
        else
            GetComponent<Renderer>().material.mainTexture = GameManager.Instance.goldStarTexture;
    }

    public void Trigger() {
        IsCollected = true;
        GetComponent<AnimationScript>().Restart();
        GameManager.Instance.CadoObject.GetComponent<Cado>().PlayPickupStarSound();
    }
}
