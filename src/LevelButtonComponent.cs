/*
 * A level-select button whose label text holds a one-based level number; clicking loads index
 * number minus one when that level is unlocked.
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(UIButton))]
public class LevelButtonComponent : MonoBehaviour {
    public int ButtonPlacementIndex;
    public int LevelPickIndex;

    private UIButton button;

    private void Awake() {
        button = GetComponent<UIButton>();
        button.onClick.Add(new EventDelegate(StartLevel));
        // A label that is not a whole number leaves LevelPickIndex at 0, since TryParse writes 0
        // on failure.
        int.TryParse(GetComponent<UILabel>().text, out LevelPickIndex);

    }

    private void StartLevel() {
        // The level whose number equals the prefab count loads without the unlock check.
        // Otherwise, with HighestLevelReached 2, label 3 (index 2) loads but label 4 is refused.
        if(LevelPickIndex == GameManager.Instance.LevelPrefabs.Length) {
            GUIManager.Instance.ShowAllUI(false);
            GameManager.Instance.LoadLevel(LevelPickIndex - 1, true);
            Debug.Log(LevelPickIndex + " " + GameManager.Instance.LevelPrefabs.Length);
            return;
        }
        if(GameManager.HighestLevelReached < LevelPickIndex - 1) {
            Debug.Log(LevelPickIndex + " " + GameManager.Instance.LevelPrefabs.Length);
            return;
        }
        GUIManager.Instance.ShowAllUI(false);
        GameManager.Instance.LoadLevel(LevelPickIndex - 1, true);
    }
}
