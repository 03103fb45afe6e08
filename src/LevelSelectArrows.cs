/*
 * Hooks its button's click to GUIManager.MoveBoxes, passing true for the right arrow and false for
 * the left.
 */
using UnityEngine;

public class LevelSelectArrows : MonoBehaviour {
    public bool isLeftArrow;

    private void Awake() {
        GetComponent<UIButton>().onClick.Add(new EventDelegate(AdjustMenuFace));
    }

    private void AdjustMenuFace() {
        if(!isLeftArrow) {
            GUIManager.Instance.MoveBoxes(true);
        } else {
            GUIManager.Instance.MoveBoxes(false);
        }
    }
}
