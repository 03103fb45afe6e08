using UnityEngine;

public class SaveManager {
    private static SaveManager instance;

    public static SaveManager Instance {
        get { return instance ?? (instance = new SaveManager()); }
    }

    public void Clear() {
        PlayerPrefs.DeleteAll();
    }

    /// <summary>
    /// Stores 2 for a win with the star and 1 without, keeping a star won before; LoadLevel
    /// returns 0 for levels never won.
    /// </summary>
    public void SaveLevel(int levelId, bool gotStar) {
        EventManager.Instance.OnWin(gotStar);
        //if gotStar = true -> save star !!volume data is bigger than 1/0
        PlayerPrefs.SetInt("Level " + levelId, gotStar ? 2 : Mathf.Max(1, LoadLevel(levelId)));
    }

    public int LoadLevel(int levelId) {
        return PlayerPrefs.GetInt("Level " + levelId, 0);
    }
}
