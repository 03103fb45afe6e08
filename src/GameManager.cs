using UnityEngine;

/// <summary>
/// GameManager
/// Holds the game and menu state, loads levels, ends them and keeps the player's progress
/// </summary>
public class GameManager : MonoBehaviour {
    public GameObject[] LevelPrefabs;
    public Texture2D silverStarTexture;
    public Texture2D goldStarTexture;
    public float timeToNextChartBoost;

    /// <summary>
    /// Zero-based index of the level being played.
    /// </summary>
    public int CurrentLevel;
    /// <summary>
    /// Stored value per level: 0 never won, 1 won, 2 won with the star.
    /// </summary>
    public int[] LevelValues;
    /// <summary>
    /// Highest level number won, 0 if none.
    /// </summary>
    public static int HighestLevelReached;

    public GameState CurrentGameState;
    public MenuState CurrentMenuState;

    public GameObject CadoObject;
    public Cado CadoScript;
    /// <summary>
    /// [1] stays 0 while a social-button bonus in the logo menu is unclaimed.
    /// </summary>
    public int[] FreeCadoLocationValues = new int[2];

    public static GameManager Instance { get; private set; }

    private GameObject currentLevel;
    private Vector3 cadoStartPosition;
    private Quaternion cadoStartRotation;

    private bool timeTracking;
    private bool timeTrackingPaused;
    private float levelTime;

    private void Awake() {
        Instance = this;
        CadoObject = GameObject.Find("Cado");
        CadoScript = CadoObject.GetComponent<Cado>();
        cadoStartPosition = CadoObject.transform.position;
        cadoStartRotation = CadoObject.transform.rotation;
        CurrentGameState = GameState.MainMenu;
        CurrentMenuState = MenuState.Logo;
    }

    private void Start() {
        CheckForHighestReachedLevel();
        SetupFreeCadoLocationValues();
        InputManager.Instance.InsertRefferenceToCado(CadoObject.transform);
        FreezeCado();
        GUIManager.Instance.SetupLevelSelect();
    }

    private void Update() {
        // Retry deactivates the Cado: it costs a life (none after a win) and the level starts over;
        // with no life left the life shop opens over it.
        if(!CadoObject.activeSelf) {
            LifeManager.Instance.AdjustLifeAmount(-1);
            LoadLevel(CurrentLevel, false);
            CurrentGameState = GameState.Playing;
            GUIManager.Instance.ShowLifeTimer(LifeManager.Instance.CurrentLives < LifeManager.DefaultHeartAmount);
            if(LifeManager.Instance.CurrentLives < 1)
                GUIManager.Instance.ShowBuyLifeMenu();
        }

        if(timeTracking && !timeTrackingPaused)
            levelTime += Time.deltaTime;
    }

    public void CheckForHighestReachedLevel() {
        LevelValues = new int[LevelPrefabs.Length];
        HighestLevelReached = 0;
        for(var i = 0; i < LevelPrefabs.Length; i++) {
            LevelValues[i] = SaveManager.Instance.LoadLevel(i);
            if(LevelValues[i] > 0)
                HighestLevelReached = i + 1;
        }
    }

    public void LoadLevel(int index, bool fromMenu) {
        // Set first: the level's Star reads it when it wakes.
        CurrentLevel = index;
        if(currentLevel)
            Destroy(currentLevel);
        var prefab = LevelPrefabs[index];
        currentLevel = (GameObject) Instantiate(prefab, prefab.transform.position, prefab.transform.rotation);
        InputManager.Instance.Level = currentLevel.transform;

        CadoObject.SetActive(true);
        CadoObject.transform.position = cadoStartPosition;
        CadoObject.transform.rotation = cadoStartRotation;
        CadoScript.didWin = false;
        CadoScript.StarComponent = currentLevel.GetComponentInChildren<Star>();
        Physics.gravity = new Vector3(Physics.gravity.x, -Mathf.Abs(Physics.gravity.y), Physics.gravity.z);

        GUIManager.Instance.IngameCurrentLevelLabel.text = (index + 1).ToString();
        GUIManager.Instance.IngameLevelGotStar.SetActive(LevelValues[index] == 2);

        if(fromMenu) {
            CurrentGameState = GameState.Playing;
            GUIManager.Instance.ShowIngameGUI(true);
            InputManager.Instance.ShowSteeringArrows(true);
            GUIManager.Instance.SetNewCurrentCamera();
        }

        UnFreezeCado();
        LevelTimeTracking(true);
    }

    /// <summary>
    /// The Cado reached the level's portal.
    /// </summary>
    public void LevelCompleted() {
        var gotStar = CadoScript.StarComponent.IsCollected;
        CadoScript.didWin = true;
        CurrentGameState = GameState.WinScreen;
        FreezeCado();
        LevelTimeTracking(false);
        SaveManager.Instance.SaveLevel(CurrentLevel, gotStar);
        CheckForHighestReachedLevel();
        GUIManager.Instance.ToggleWinScreen(true, gotStar, false);
    }

    public void FreezeCado() {
        CadoObject.GetComponent<Rigidbody>().isKinematic = true;
    }

    public void UnFreezeCado() {
        CadoObject.GetComponent<Rigidbody>().isKinematic = false;
    }

    /// <summary>
    /// Starts counting the level's play time from zero, or stops counting.
    /// </summary>
    public void LevelTimeTracking(bool track) {
        if(track) {
            levelTime = 0;
        } else if(timeTracking) {
            Debug.Log("Level " + (CurrentLevel + 1) + " played for " + levelTime.ToString("0.0") + " s");
        }
        timeTracking = track;
        timeTrackingPaused = false;
    }

    public void PauseTimeTracking(bool pause) {
        timeTrackingPaused = pause;
    }

    public void SetupFreeCadoLocationValues() {
        FreeCadoLocationValues[1] = PlayerPrefs.GetInt("IsClickedTwitter") == 1 && PlayerPrefs.GetInt("IsClickedFacebook") == 1 ? 1 : 0;
    }
}
