/*
 * Runs the game's menus and in-game overlays in Unity. Awake registers the singleton, starts the
 * interstitial ad library, keeps the non-UI cameras, finds the menu objects by name or tag and
 * binds their NGUI buttons to private handlers. Moving between menus tweens the NGUI camera and
 * the life display to the target menu's local position. The pause and win panels slide between the
 * view centre and off-screen dock positions. Game and menu state live on GameManager: handlers
 * here write them, and Update reads them to stop raycast clicks while the shop is open.
 */
using UnityEngine;
using System.Linq;
using System.Timers;
using System;
using System.Collections;
using System.Collections.Generic;
public class GUIManager : MonoBehaviour {
	/// <summary>
	/// Reference resolution that CalcDif measures the current screen against.
	/// </summary>
	const int ORIGINAL_WIDTH = 607;
    const int ORIGINAL_HEIGHT = 910;

    public const string GoogleAdUnitId = "YOUR_ADMOB_AD_UNIT_ID";

    float heightDifferencePercentage;
    float widthDifferencePercentage;
    public float HeightDifferencePercentage
    {
        get
        {
            return heightDifferencePercentage;
        }
        private set
        {
            heightDifferencePercentage = value;
        }
    }
    public float WidthDifferencePercentage
    {
        get
        {

            return widthDifferencePercentage;
        }
        private set
        {
            widthDifferencePercentage = value;
        }
    }

    

    GameObject[] levelSelectBoxes;
    /// <summary>
    /// Pages of level buttons. Index i pairs with levelSelectBoxPanelsTarget[i], and paging moves
    /// these panels in steps of 500 along x.
    /// </summary>
    public GameObject[] levelSelectBoxPanels;
    public TweenPosition[] levelSelectBoxPanelsTarget;
    public List<LevelButtonComponent> activeSelectBoxButtons = new List<LevelButtonComponent>();
    public GameObject activeSelectBox;
    /// <summary>
    /// Zero-based level-select page. Each page covers 20 levels, so a button's level is menuFace *
    /// 20 + its placement index.
    /// </summary>
    int menuFace = 0;
    const float BlackOverlayAlphaWhenPaused = 0.4f;
    const float BlackOverlayAlphaWhenPlaying = 0f;
    const float BlackOverlayShiftRate = 2.5f;
    const float RedOverlayShiftRate = 0.2f;
    public Texture2D GotStarTexture;
    public Texture2D LockTexture;
    bool uiActive;

    public GameObject MenuBallOnPrefab;
    public GameObject MenuBallOffPrefab;

    public int MenuFace
    {
        get
        {
            return menuFace;
        }
        private set
        {
            menuFace = value;
        }
    }
    public bool UIActive
    {
        get
        {
            return uiActive;
        }
        private set
        {
            uiActive = value;
        }
    }

    float menuBallsXoffset = 50;
    float menuballsYoffset = -275;

    GameObject leftArrow;
    GameObject rightArrow;

    public GameObject[] MenuBallsOff;
    public GameObject[] MenuBallsOn;
    GameObject LevelSelectMenuGroup;
    /// <summary>
    /// Set in SetupLevelSelect as LevelPrefabs.Length / 20 + 1 using integer division, so both 40
    /// and 45 levels give 3 pages.
    /// </summary>
    int pageCount;

    public Material InGameSpriteSheet;
    public Material InGameActiveButtonSpriteSheet;
    public Material MainMenuSpriteSheet;
    public Material MainMenuActiveButtonSpriteSheet;
    public Material LevelSelectBoxesSpriteSheet;
    public Material LevelSelectBoxesActiveSpriteSheet;
    public Material MenuLevelSelectLock;
    public Material LevelSelectBoxesGotStarSheet;
    public Material LevelSelectBoxesSkippedSheet;

    public GameObject characterObject;

	public GameObject ShopMenuGroup;
	public GameObject LifeTimer;
	public GameObject[] BuyLifeButtons;
	public UILabel[] priceLabel;

    /// <summary>
    /// PlayButton adds this to MenuTweenSpeed, so with the default 0.3 the camera move to level
    /// select takes 0.4 s.
    /// </summary>
    const float LevelSelectBoxesSize = 0.1f; 

    /// <summary>
    /// Duration in seconds of the camera tweens between menus.
    /// </summary>
    public float MenuTweenSpeed = 0.3f;

    /// <summary>
    /// Filled by AddGuiText and searched by UpdateGuiText, which matches on the object name with a
    /// "GUIText_" prefix.
    /// </summary>
    List<MyGUIText> guiTextsInScene = new List<MyGUIText>();

    public MeshCharacter[] characters;

    public float TestDistance;//Unfortunately have to do this since we are using an orthograhpic camera to create the menu in NGUI

    /// <summary>
    /// Thin wrappers around Pause, Resume and the AudioManager toggles.
    /// </summary>
    public void PauseBtn()
    {        
        Pause();
    }    
    private void ResumeBtn()
    {     
        Resume();
    }

    private void ToggleMusicBtn()
    {     
        AudioManager.Instance.ToggleMusic();
    }

    /// <summary>
    /// The On and Off variants make the same toggle call, so the setting flips whichever of the two
    /// is clicked.
    /// </summary>
    private void ToggleMusicBtnOff()
    {        
        AudioManager.Instance.ToggleMusic();        
    }
    private void ToggleSoundBtn()
    {
        AudioManager.Instance.ToggleSound();
    }
    private void ToggleSoundBtnOff()
    {        
        AudioManager.Instance.ToggleSound();     
    }

	/// <summary>
	/// Plays the click and deactivates the scene object named Cado. CompletedRetryBtn rewinds the
	/// win animation before calling this.
	/// </summary>
	public void RetryBtn()
	{
        PlayClickSound();
		GameObject.Find("Cado").SetActive(false);
	}
    public Transform inGameParent;
    public Transform mainMenuParent;
    /// <summary>
    /// Every scene camera except those on the UI layer and the one named ScrollBarCamera. The
    /// filtering happens in Awake.
    /// </summary>
    public List<Camera> Cameras;
    /// <summary>
    /// Camera that MouseClickDetection uses to turn the mouse position into a ray. GetCurrentCamera
    /// sets it by highest depth, and SetNewCurrentCamera sets it by game state.
    /// </summary>
    public Camera CurrenctCamera;
    public static GUIManager Instance {get; private set;}
    /// <summary>
    /// State captured when the shop opens. HideBuyLifeMenu restores it or acts on it when the shop
    /// closes.
    /// </summary>
    GameState previousGameState;

    public Material[] skippedNumberMaterials;

	public AudioClip[] MenuSounds;

    /// <summary>
    /// Set when the mouse is pressed over a GUIBtn collider and cleared on release.
    /// </summary>
    public GameObject ActiveButton { get; private set; }

    /// <summary>
    /// Earliest local time at which ShowAd shows another interstitial. Its default is
    /// DateTime.MinValue, so the first call always shows one.
    /// </summary>
    System.DateTime adDate;
	public GameObject FreeCadoIconPrefab;
	/// <summary>
	/// Holds only the latest icon. Each ShowFreeCado call overwrites it and schedules that icon's
	/// own destruction.
	/// </summary>
	GameObject freeCadoIconGO;

    public GameObject MenuStar { get; private set; }

    public GameObject NGUICamera;
    public GameObject[] Menus;
    public GameObject Background;

    public GameObject PauseMenu;
    public GameObject ResumeButton;
    public GameObject PauseButton;
    public GameObject WinScreen;
	public UILabel IngameCurrentLevelLabel;
    public GameObject IngameLevelGotStar;

    public GameObject[] IngameScreens;

    GameObject winScreenStar;

    GameObject[] Doodles;
    GameObject lifeGUI;

    /// <summary>
    /// Order matters here. Instance is assigned before the ad event subscription reads it. Cameras
    /// are filtered before GetCurrentCamera picks one. SetupGUI runs before Start, which uses
    /// PauseMenu and Menus.
    /// </summary>
    void Awake()
    {
        NGUICamera = GameObject.Find("NGUICamera");     
        MenuStar = GameObject.Find("MenuStar");
        
        Instance= this;

        Chartboost.init("YOUR_CHARTBOOST_APP_ID_1", "YOUR_CHARTBOOST_APP_SIGNATURE_1", "YOUR_CHARTBOOST_APP_ID_2", "YOUR_CHARTBOOST_APP_SIGNATURE_2", true);
        // Each time an interstitial finishes, ChacheAd asks the library to cache the next one.
        Chartboost.didFinishInterstitialEvent += Instance.ChacheAd;
        
        Cameras = Camera.allCameras.ToList();
        Debug.Log(Cameras.Count);

        // Walks backwards so that removing an entry does not shift an unvisited camera into the
        // index just checked.
        for (int i = Cameras.Count - 1; i >= 0; i--)
        {
            if(Cameras[i].gameObject.layer == LayerMask.NameToLayer("UI") || Cameras[i].name == "ScrollBarCamera")
            {
                Debug.Log(Cameras[i], Cameras[i]);
                Cameras.Remove(Cameras[i]);
            }
            else
            {
                Debug.Log(Cameras[i].name);
            }
        }

        GetCurrentCamera();
        SetupGUI();

        // The lives counter and the plus button both open the shop, and the cancel button closes
        // it.
        GameObject.Find("CurrentLives").GetComponent<UIButton>().onClick.Add(new EventDelegate(ShowBuyLifeMenu));
        GameObject.Find("PlusCado").GetComponent<UIButton>().onClick.Add(new EventDelegate(ShowBuyLifeMenu));
        GameObject.Find("CanceLButtonLifeshopMenu").GetComponent<UIButton>().onClick.Add(new EventDelegate(HideBuyLifeMenu));

        // Enlarges the lives hit area to twice the width and three times the height, so a 40 by 20
        // collider becomes 80 by 60. Depth is unchanged.
        BoxCollider livesButtonCollider = GameObject.Find("CurrentLives").GetComponent<BoxCollider>();
        livesButtonCollider.size = new Vector3(livesButtonCollider.size.x * 2, livesButtonCollider.size.y * 3, livesButtonCollider.size.z); 
    }

    /// <summary>
    /// Start runs after every Awake, so PauseMenu and Menus are already found. Hiding the in-game
    /// GUI also parks the win and pause panels at x 2000.
    /// </summary>
    public void Start()
    {
        PauseMenu.GetComponent<TweenToTarget>().SnapToEnd();
        ShowIngameGUI(false);        
    }

    public void ShowLifeTimer(bool enabled)
    {
        LifeTimer.SetActive(enabled);
    }

    public void ShowBuyLifeMenu()
    {
        // Ignored while the character is dying. The shop check below stops a second open from
        // overwriting previousGameState with Shop, which HideBuyLifeMenu would then restore.
        if (GameManager.Instance.CadoScript.isDieng)
            return;

        if (GameManager.Instance.CurrentGameState == GameState.Shop)
            return;

        ShowLifeTimer(false);
        LifeManager.Instance.UpdateUI();
        ShopMenuGroup.SetActive(true);
        previousGameState = GameManager.Instance.CurrentGameState;

        // During play, the character is frozen and time tracking paused so that time spent in the
        // shop is not counted. From other states only the state values change.
        if (GameManager.Instance.CurrentGameState == GameState.Playing)
        {
            GameManager.Instance.CurrentGameState = GameState.Shop;
            GameManager.Instance.CurrentMenuState = MenuState.Shop;
            GameManager.Instance.FreezeCado();
            GameManager.Instance.PauseTimeTracking(true);
        }
        else
        {
            GameManager.Instance.CurrentGameState = GameState.Shop;
            GameManager.Instance.CurrentMenuState = MenuState.Shop;
        }
    }

    /// <summary>
    /// Restarts the heart animation and hides the shop. The life timer shows again only while lives
    /// are below the default amount.
    /// </summary>
    public void HideBuyLifeMenu()
    {
        GameObject.Find("CadoHearthAnim").GetComponent<ANimationSprite>().Restart();
        ShopMenuGroup.SetActive(false);

        if (LifeManager.Instance.CurrentLives < LifeManager.Instance.DefaultLifeAmount)
        {
            ShowLifeTimer(true);
        }

        if (previousGameState == GameState.Playing)
        {
            // Leaving the shop during play with no lives, for example after buying none, sends the
            // player to the main menu instead of resuming.
            if (LifeManager.Instance.CurrentLives < 1)
            {
                GameManager.Instance.CurrentGameState = GameState.MainMenu;
                GameManager.Instance.CurrentMenuState = MenuState.Logo;
                GameManager.Instance.LevelTimeTracking(false);
                // The state was set to MainMenu on the line above, so this call selects
                // MainMenuCamera.
                Instance.SetNewCurrentCamera();
                LifeManager.Instance.SaveLives();
                MainMenuNoAds();
            }
            else
            {
                GameManager.Instance.PauseTimeTracking(false);
                GameManager.Instance.UnFreezeCado();
                GameManager.Instance.CurrentGameState = GameState.Playing;
            }
        }
        else
        {
            GameManager.Instance.CurrentGameState = previousGameState;
        }
    }

    /// <summary>
    /// Cameras are matched by name. Playing puts GameCamera in front at depth 1 and MainMenu puts
    /// MainMenuCamera in front. Any other state leaves depths and CurrenctCamera unchanged.
    /// </summary>
    public void SetNewCurrentCamera()
    {
        switch (GameManager.Instance.CurrentGameState)
        {
            case GameState.Playing:
                foreach (Camera cam in Cameras)
                {
                    switch (cam.name)
                    {
                        case "GameCamera":
                            CurrenctCamera = cam;
                            cam.depth = 1;
                            break;
                        case "MainMenuCamera":
                            cam.depth = 0;
                            break;
                    }
                }
                break;
            case GameState.MainMenu:
                foreach (Camera cam in Cameras)
                {
                    switch (cam.name)
                    {
                        case "GameCamera":
                            cam.depth = 0;
                            break;
                        case "MainMenuCamera":
                            CurrenctCamera = cam;
                            cam.depth = 1;
                            break;
                    }
                }
                break;
        }
    }

    /// <summary>
    /// The Where lambda captures biggestNumber and is evaluated lazily per element, so each camera
    /// is compared with the highest depth seen so far. With depths 0, 2 and 1 it ends on the 2.
    /// Because the test is strict, the first camera with the top depth wins a tie.
    /// </summary>
    public void GetCurrentCamera()
    {
        float biggestNumber = float.MinValue;
        foreach (Camera cam in Cameras.Where(t => biggestNumber < t.depth))
        {
            CurrenctCamera = cam;
            biggestNumber = CurrenctCamera.depth;
        }
    }
		

    #region HowTo     
    /// <summary>
    /// Divides the absolute pixel difference by the reference size. For a 720 pixel wide screen,
    /// 113 / 607 gives about 0.186. The width ratio is stored in HeightDifferencePercentage and the
    /// height ratio in WidthDifferencePercentage.
    /// </summary>
    void CalcDif()
    {
        int tempWidth = Screen.width - ORIGINAL_WIDTH;
        int tempHeight = Screen.height - ORIGINAL_HEIGHT;
        if (tempWidth < 0) tempWidth*=-1;
        if (tempHeight < 0) tempHeight*=-1;

        Debug.Log(tempWidth + " " + tempHeight);
        HeightDifferencePercentage = (float)System.Decimal.Divide(tempWidth, ORIGINAL_WIDTH);
        WidthDifferencePercentage = (float)System.Decimal.Divide(tempHeight, ORIGINAL_HEIGHT);
        Debug.Log(HeightDifferencePercentage + " "+ WidthDifferencePercentage);
    }
    /// <summary>
    /// Works on the current transforms of every GUIScaleable object, so each call applies the
    /// change on top of the last one. The scale shrinks when the screen is narrower than the
    /// reference and grows otherwise: a scale of 1 with a ratio of 0.1 becomes 0.9 or 1.1.
    /// </summary>
    public void ApplyResolution()
    {
        CalcDif();
        GameObject[] guiObjects = GameObject.FindGameObjectsWithTag("GUIScaleable");
        for (int i = 0; i < guiObjects.Length; i++)
        {
            guiObjects[i].transform.localPosition = FindNewPosition(guiObjects[i].transform.localPosition);
            guiObjects[i].transform.localScale = Screen.width < ORIGINAL_WIDTH ? guiObjects[i].transform.localScale - guiObjects[i].transform.localScale * widthDifferencePercentage : guiObjects[i].transform.localScale + guiObjects[i].transform.localScale * widthDifferencePercentage;
        }
        // Finally moves the NGUI camera onto the logo menu's tween point.
        GameObject.Find("NGUICamera").transform.localPosition = GameObject.Find("LogoMenuTweenPoint").transform.localPosition;
    }

    Vector3 FindNewPosition(Vector3 currentPosition)
    {
        // The sign follows whether the screen is smaller than the reference. For example, x = 100
        // with a ratio of 0.2 on a smaller screen gives 80, and on a larger one 120. z is always
        // reset to 0.
        float tempXDif = (Screen.width < ORIGINAL_WIDTH) ? (currentPosition.x * -WidthDifferencePercentage) : (currentPosition.x*WidthDifferencePercentage);
        float tempYDif = (Screen.height < ORIGINAL_HEIGHT) ? (currentPosition.y * -HeightDifferencePercentage) : (currentPosition.y*HeightDifferencePercentage);

        return new Vector3(currentPosition.x + tempXDif, currentPosition.y + tempYDif, 0);
    }

    #endregion

    public void SetupLevelSelect()
    {
        // Unity's tag and name lookups find only active objects, so the level-select objects must
        // be active when this runs. The last step then hides the menu at once.
        levelSelectBoxes = GameObject.FindGameObjectsWithTag("LevelSelectBox");
        levelSelectBoxPanels = GameObject.FindGameObjectsWithTag("LevelSelectBoxPanel");
        // Each target tween is taken from the panel at the same index, and the paging code relies
        // on that pairing.
        levelSelectBoxPanelsTarget = new TweenPosition[levelSelectBoxPanels.Length];
        for (int i = 0; i < levelSelectBoxPanels.Length; i++)
        {
            levelSelectBoxPanelsTarget[i] = levelSelectBoxPanels[i].GetComponent<TweenPosition>();
        }
        leftArrow = GameObject.Find("LevelSelectLeftArrow");
        rightArrow = GameObject.Find("LevelSelectRightArrow");
        LevelSelectMenuGroup = GameObject.Find("LevelSelectMenu");
        // Example: 45 level prefabs give 45 / 20 + 1 = 3 pages, numbered 0 to 2.
        pageCount = GameManager.Instance.LevelPrefabs.Length / 20 + 1;

        MenuBallsOff = GameObject.FindGameObjectsWithTag("MenuBallOff");
        MenuBallsOn = GameObject.FindGameObjectsWithTag("MenuBallOn");

        // Sorting by x makes index i the indicator ball for page i, which the end of
        // UpdateLevelSelectUI relies on.
        MenuBallsOff = MenuBallsOff.OrderBy(x => x.transform.localPosition.x).ToArray();
        MenuBallsOn = MenuBallsOn.OrderBy(x => x.transform.localPosition.x).ToArray();
           
        
        // Layout comes first so that FindActiveBox sees a centred panel, and the button refresh
        // needs that active panel.
        SortPosition();
        FindActiveBox();
        UpdateLevelSelectUI();
        ToggleLevelSelect(false,0);
    }

    /// <summary>
    /// Lays the panels out 500 apart from x = -500 in the order found, so three panels sit at -500,
    /// 0 and 500. The tween targets are set to match, and the second panel found starts as the
    /// active one.
    /// </summary>
    void SortPosition()
    {

        float tempxPos = -1000;
        for (int i = 0; i < levelSelectBoxPanels.Length; i++)
        {
            tempxPos +=500;
            levelSelectBoxPanels[i].transform.localPosition = new Vector3(tempxPos, 0, 0);
            levelSelectBoxPanelsTarget[i].to = levelSelectBoxPanels[i].transform.localPosition;
        }
    }
    /// <summary>
    /// Works as a carousel. Going forward, a panel already off to the left jumps straight to 500
    /// without a tween, and every other panel tweens 500 left from its previous target. With panels
    /// at -500, 0 and 500, the first jumps to 500 and the others move to -500 and 0. Going back
    /// mirrors this.
    /// </summary>
    public void MoveBoxes(bool forward)
    {
        if (forward)
        {
            // The forward test lets MenuFace rise while it is below pageCount.
            if(MenuFace < pageCount)
            {
                MenuFace++;
                for (int i = 0; i < levelSelectBoxPanels.Length; i++)
                {
                    // Uses the panel's current position rather than its target, so a panel still
                    // mid-tween is judged by where it is at that moment.
                    if (levelSelectBoxPanels[i].transform.localPosition.x < -10)
                    {
                        levelSelectBoxPanels[i].transform.localPosition = new Vector3(500,0,0);
                        levelSelectBoxPanelsTarget[i].to = levelSelectBoxPanels[i].transform.localPosition;
                    }else{
                        Vector3 temp = levelSelectBoxPanelsTarget[i].to;
                        levelSelectBoxPanelsTarget[i].from = levelSelectBoxPanelsTarget[i].to;
                        levelSelectBoxPanelsTarget[i].to = new Vector3(temp.x - 500, temp.y, temp.z);
                        // Rewinds the tween to its new from value and replays it towards the
                        // shifted target.
                        levelSelectBoxPanelsTarget[i].ResetToBeginning();                    
                        levelSelectBoxPanelsTarget[i].PlayForward();
                    }
                }
                FindActiveBox();
                UpdateLevelSelectUI();
              
            }
        }else{
            if(MenuFace > 0)
            {
                MenuFace--;
                for(int i = 0; i < levelSelectBoxPanels.Length; i++)
                {
                    if(levelSelectBoxPanels[i].transform.localPosition.x > 10)
                    {
                        levelSelectBoxPanels[i].transform.localPosition = new Vector3(-500,0,0);
                        levelSelectBoxPanelsTarget[i].to = levelSelectBoxPanels[i].transform.localPosition;
                    }else{
                        Vector3 temp = levelSelectBoxPanelsTarget[i].to;
                        levelSelectBoxPanelsTarget[i].from = levelSelectBoxPanelsTarget[i].to;
                        levelSelectBoxPanelsTarget[i].to = new Vector3(temp.x + 500, temp.y, temp.z);
                        levelSelectBoxPanelsTarget[i].ResetToBeginning();                    
                        levelSelectBoxPanelsTarget[i].PlayForward();
                    }
                }
                FindActiveBox();
                UpdateLevelSelectUI();
            }
        }
    }

    /// <summary>
    /// Picks the panel whose target x lies strictly between -10 and 10. It reads targets, so it
    /// works right after a tween starts. If several match the last wins, and if none match the
    /// previous box stays active.
    /// </summary>
    void FindActiveBox()
    {
        for(int i = 0; i < levelSelectBoxPanels.Length; i++)
        {
            if(levelSelectBoxPanelsTarget[i].to.x < 10 && levelSelectBoxPanelsTarget[i].to.x > -10)
            {
                activeSelectBox = levelSelectBoxPanels[i];
            }
        }        

    }

    public void UpdateLevelSelectUI()
    {
        activeSelectBoxButtons.Clear();
        // The button list is rebuilt from the active panel's children on every refresh.
        LevelButtonComponent[] activeBoxButton = activeSelectBox.GetComponentsInChildren<LevelButtonComponent>();
        for (int i = 0; i < activeBoxButton.Length; i++)
        {
            activeSelectBoxButtons.Add(activeBoxButton[i]);
        }

        for(int i = 0; i < activeSelectBoxButtons.Count; i++)
        {
            UILabel label = activeSelectBoxButtons[i].GetComponent<UILabel>();
            // Each button needs children named Lock and GotStar. If either is missing,
            // GetComponent on the null result throws before any button is updated.
            UITexture lockTexture = label.transform.FindChild("Lock").GetComponent<UITexture>();
            UITexture gotStarTexture = label.transform.FindChild("GotStar").GetComponent<UITexture>();
           
            lockTexture.enabled = false;
            gotStarTexture.enabled = false;

			// Example: page 1 with placement index 3 gives level 23.
			activeSelectBoxButtons[i].LevelPickIndex = menuFace * 20 + activeSelectBoxButtons[i].ButtonPlacementIndex;
           
            if(MenuFace < pageCount - 1)
            {

				// A button counts as unlocked when HighestLevelReached is at least its level minus
				// one. LevelValues is indexed from zero, so level 23 reads entry 22, and a value
				// of 2 shows the star.
				if (GameManager.HighestLevelReached < activeSelectBoxButtons[i].LevelPickIndex - 1)
                {
                    label.text = string.Empty;
					lockTexture.enabled = true;
                }else{
                    label.text = activeSelectBoxButtons[i].LevelPickIndex.ToString();
                    
                    //See if the level has been passed with a star
                    if(GameManager.Instance.LevelValues[activeSelectBoxButtons[i].LevelPickIndex - 1] == 2)
                    {
                        gotStarTexture.enabled = true;
                    }

                    if(!activeSelectBoxButtons[i].collider.enabled)
                    {
                        activeSelectBoxButtons[i].collider.enabled = true;
                    }                   
                }
            }else
            {
                //Only activate the first set of boxes on the last page
				if (menuFace * 20 + activeSelectBoxButtons[i].ButtonPlacementIndex == MenuFace * 20 + 1)
                {
					// On the last page only the button whose placement index is 1 is considered.
					// With 45 levels that is level 41 on page 2. It is locked and made unclickable
					// unless HighestLevelReached is at least 40.
					if (GameManager.HighestLevelReached < menuFace * 20 + activeSelectBoxButtons[i].ButtonPlacementIndex - 1)
                    {
                        label.text = string.Empty;
						lockTexture.enabled = true;
                        if(activeSelectBoxButtons[i].collider.enabled)
                        {
                            activeSelectBoxButtons[i].collider.enabled = false;
                        } 
                    }else{
						label.text = activeSelectBoxButtons[i].LevelPickIndex.ToString();
						if (GameManager.Instance.LevelValues[activeSelectBoxButtons[i].LevelPickIndex - 1] == 2)
                        {
                            gotStarTexture.enabled = true;
                        }
                    }

                }
                else
                {
                    // Every other button on the last page is blanked and has its collider
                    // disabled.
                    label.text = string.Empty;
                    if(activeSelectBoxButtons[i].collider.enabled)
                    {
                        activeSelectBoxButtons[i].collider.enabled = false;
                    }
                    
                }
            }
        }

        // The first page hides the left arrow and the last page the right one; each shows the
        // arrow that leads to the other pages, so two pages page both ways.
        if(menuFace < 1)
        {
            leftArrow.SetActive(false);
            rightArrow.SetActive(true);
        }else if(menuFace >= pageCount -1)
        {
            rightArrow.SetActive(false);
            leftArrow.SetActive(true);
        }else{
            if(!leftArrow.activeSelf)
                leftArrow.SetActive(true);

            if(!rightArrow.activeSelf)
                rightArrow.SetActive(true);
        }

        // Lights only the ball whose index equals menuFace and turns the rest off. If menuFace is
        // past the end of the array, none are lit.
        for(int i = 0; i < MenuBallsOn.Length;i++)
        {
            if(i == menuFace)
            {
                MenuBallsOn[i].SetActive(true);
            }else{
                MenuBallsOn[i].SetActive(false);
            }
        }
    }
  private void Update()
    {
		// While the shop state is set or the shop panel is visible, raycast clicks are skipped so
		// that buttons behind the shop do not fire.
		if (GameManager.Instance.CurrentGameState == GameState.Shop || ShopMenuGroup.activeSelf)
		{
			return;
		}
		MouseClickDetection();
    }

    void MouseClickDetection()
    {
        RaycastHit hit;
        // Projects the mouse position at the screen depth of the world point (0, 0, -10) and casts
        // along +z for TestDistance.
        Ray ray = new Ray(CurrenctCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, (CurrenctCamera.WorldToScreenPoint(new Vector3(0, 0, -10)).z))), Vector3.forward);



        if (Physics.Raycast(ray.origin, ray.direction * TestDistance, out hit, TestDistance))
        {
            if (hit.collider.tag == "GUIBtn")
            {
                if (Input.GetMouseButtonDown(0))
                {
                    ActiveButton = hit.collider.gameObject;
                }

                if (Input.GetMouseButtonUp(0))
                {
                    if (ActiveButton)
                    {
                        ActiveButton = null;

                    }
                    // On release over any GUIBtn collider, starts the coroutine named after that
                    // collider's object, even if the press began elsewhere. Unity's string
                    // overload of StartCoroutine looks the method up by name on this behaviour.
                    StartCoroutine(hit.collider.name);
                }
            }
        }

    }

    /// <summary>
    /// Duplicates are not filtered. UpdateGuiText stops at the first match.
    /// </summary>
    public void AddGuiText(MyGUIText text)
    {
        guiTextsInScene.Add(text);
    }
    /// <summary>
    /// Linear search. For example, Score matches the object named GUIText_Score. The error is
    /// logged only when the last entry is reached without a match, so an empty list logs nothing.
    /// </summary>
    public void UpdateGuiText(string guiTextName, string newText)
    {
        for (int i = 0; i < guiTextsInScene.Count; i++)
        {
            if(guiTextsInScene[i].name == "GUIText_" + guiTextName)
            {
                guiTextsInScene[i].UpdateText(newText);
                break;
            }
            else if (i == guiTextsInScene.Count - 1)
            {
                Debug.LogError("GUI text " + guiTextName + " could not be found");
            }
        }
    }

	/// <summary>
	/// Showigns the thingies on the win/lose screen
	/// </summary>
	/// <param name="didComplete">If set to <c>true</c> did complete.</param>
    public void Completed(bool didComplete)
    {
        if(didComplete)
        {
            // The menu star is shown only when the level's star was collected. A false argument
            // skips this and rewinds the win animation instead.
            MenuStar.SetActive(GameManager.Instance.CadoObject.GetComponent<Cado>().StarComponent.IsCollected);            
        }
        ForwardOrRewindAnimation(didComplete,GameObject.Find("GUI_WinScreen").animation, "LevelWinEntrance");
    }
    #region helper

    /// <summary>
    /// Forward play resets the speed to 1. Rewind jumps to the end and makes the speed negative: a
    /// speed of 1 becomes -1, and a speed that is already negative keeps its sign, so repeated
    /// rewinds never turn it forward again.
    /// </summary>
    public void ForwardOrRewindAnimation(bool isForward, Animation animationObject, string animation)
    {
        if(isForward)
        {
            animationObject[animation].speed = 1;
            animationObject.Play(animation);            
        }else{
            animationObject[animation].time = animationObject[animation].length;
            animationObject[animation].speed *= animationObject[animation].speed < 0 ? 1 : -1;
            animationObject.Play(animation);
        }
    }

    #endregion

    /// <summary>
    /// Plays the click sound.
    /// </summary>
	public void PlaySwooshClickSound()
	{
		// The three sound helpers read MenuSounds entries 0, 1 and 2, so the array needs at least
		// three clips.
		AudioManager.Instance.PlaySound(MenuSounds[0],.5f, 1);
	}

    /// <summary>
    /// Plays the click sound.
    /// </summary>
    public void PlayClickSound()
    {
        AudioManager.Instance.PlaySound(MenuSounds[1], .5f, 1);
    }

	/// <summary>
	/// Plays the option button sound.
	/// </summary>
	public void PlaySwooshSound()
	{
		AudioManager.Instance.PlaySound(MenuSounds[2], .5f, 1);
	}
		


    /// <summary>
    /// Shows at most one interstitial per 20 minutes of local clock time, measured from the last
    /// one this method showed.
    /// </summary>
    private void ShowAd()
    {
        if (System.DateTime.Now > adDate)
        {
            Chartboost.showInterstitial(CBLocation.Default);
            Debug.Log(System.DateTime.Now+ "adDate" +adDate);
            adDate = System.DateTime.Now.AddMinutes(20);
        }
    }
    
    /// <summary>
    /// Handler for the finished-interstitial event. The string argument is ignored and another
    /// interstitial is cached at the default location.
    /// </summary>
    public void ChacheAd(string s)
    {
        Chartboost.cacheInterstitial(CBLocation.Default);
    }

    IEnumerator LaunchSite(string url)
    {
        Application.OpenURL(url);
        yield return null;
    }

    /// <summary>
    /// WaitForSeconds counts scaled game time, so the page opens only after that much unpaused time
    /// has passed.
    /// </summary>
    IEnumerator LaunchSite(string url, float delay)
    {
        yield return new WaitForSeconds(delay);
        Application.OpenURL(url);
    }

    public void SetupGUI()
    {
        // Other methods rely on these fixed slots: 0 is the logo menu, 1 options, 2 credits, 3
        // level select and 4 the in-game group.
        Menus = new GameObject[5];
        Menus[0] = GameObject.Find("LogoMenu");
        Menus[1] = GameObject.Find("OptionsMenu");
        Menus[2] = GameObject.Find("CreditsMenu");
        Menus[3] = GameObject.Find("LevelSelectMenu");
        Menus[4] = GameObject.Find("Ingame");
        Background = GameObject.Find("MainMenuBackground");
        PauseMenu = GameObject.Find("PausePanel");
        WinScreen = GameObject.Find("WinScreenPanel");
        winScreenStar = GameObject.Find("WinScreenGotStar");
        IngameLevelGotStar = GameObject.Find("LevelGotStar");
        IngameCurrentLevelLabel = GameObject.Find("LevelNum").GetComponent<UILabel>();
        // Every lookup is by exact name or tag and finds only active objects, so this must run
        // before any of them is hidden.
        lifeGUI = GameObject.FindGameObjectWithTag("LifeGUI");
        Doodles = GameObject.FindGameObjectsWithTag("Doodle");
        IngameScreens = GameObject.FindGameObjectsWithTag("IngameScreen");

        // The lookups come first because SetupIngame positions WinScreen and PauseMenu, and the
        // button setups close over Menus.
        SetupMainMenu();
        SetupCredits();
        SetupOptions();
        SetupLevelSelectButtons();
        SetupIngame();
    }

    void SetupMainMenu()
    {
        // Each call adds another delegate, so running the setup twice would fire every handler
        // twice per click.
        GameObject.Find("LogoMenuTwitter").GetComponent<UIButton>().onClick.Add(new EventDelegate(TwitterButton));
        GameObject.Find("LogoMenuFacebook").GetComponent<UIButton>().onClick.Add(new EventDelegate(FacebookButton));
        GameObject.Find("LogoMenuPlay").GetComponent<UIButton>().onClick.Add(new EventDelegate(PlayButton));
        GameObject.Find("LogoMenuOptions").GetComponent<UIButton>().onClick.Add(new EventDelegate(OptionsButton));
        GameObject.Find("LogoMenuExit").GetComponent<UIButton>().onClick.Add(new EventDelegate(ExitButton));
    }

    void SetupCredits()
    {
        GameObject.Find("CreditsBack").GetComponent<UIButton>().onClick.Add(new EventDelegate(CreditsToOptions));
    }

    void SetupOptions()
    {
        GameObject.Find("OptionsBack").GetComponent<UIButton>().onClick.Add(new EventDelegate(OptionsToLogo));
        GameObject.Find("OptionsCredits").GetComponent<UIButton>().onClick.Add(new EventDelegate(CreditsButton));

        GameObject[] audioButtons = GameObject.FindGameObjectsWithTag("AudioButton");
        for (int i = 0; i < audioButtons.Length; i++)
        {
            // Buttons are sorted by name, with Sound checked before Music. A name containing both
            // is treated as Sound, and a name containing neither gets no handler.
            if (audioButtons[i].name.Contains("Sound"))
            {
                audioButtons[i].GetComponent<UIButton>().onClick.Add(new EventDelegate(ToggleSound));
            }
            else if (audioButtons[i].name.Contains("Music"))
            {
                audioButtons[i].GetComponent<UIButton>().onClick.Add(new EventDelegate(ToggleMusic));
            }
        }
    }

    void SetupLevelSelectButtons()
    {
        GameObject.Find("LevelSelectBack").GetComponent<UIButton>().onClick.Add(new EventDelegate(LevelSelectToLogo));
    }

    void SetupIngame()
    {
        GameObject.Find("Pause").GetComponent<UIButton>().onClick.Add(new EventDelegate(Pause));
        GameObject.Find("Resume").GetComponent<UIButton>().onClick.Add(new EventDelegate(Resume));
        GameObject.Find("ResumeInGame").GetComponent<UIButton>().onClick.Add(new EventDelegate(Resume));
        GameObject.Find("Retry").GetComponent<UIButton>().onClick.Add(new EventDelegate(Retry));
        GameObject.Find("Next").GetComponent<UIButton>().onClick.Add(new EventDelegate(Next));
        GameObject.Find("MainMenuWin").GetComponent<UIButton>().onClick.Add(new EventDelegate(MainMenu));
        GameObject.Find("MainMenuPause").GetComponent<UIButton>().onClick.Add(new EventDelegate(MainMenu));

        // Looked up after its delegate is bound and then hidden. Name lookups cannot find it once
        // inactive, so the reference is kept here.
        ResumeButton = GameObject.Find("ResumeInGame");
        ResumeButton.SetActive(false);
        PauseButton = GameObject.Find("Pause");

        // Both panels start parked off-screen: the win screen 750 below centre and the pause panel
        // 700 to the right.
        WinScreen.transform.localPosition = winScreenExitDock;
        PauseMenu.transform.localPosition = pauseScreenExitDock;
    }


    #region MainMenuGUI


	/// <summary>
	/// Shows the free cado.
	/// </summary>
	/// <param name="amount">Amount.</param>
	/// <param name="delay">Delay.</param>
	/// <param name="removalDelay">Removal delay.</param>
	/// <param name="parentObject">Parent object.</param>
	/// <param name="startPosition">Start position.</param>
	/// <param name="startRotation">Start rotation.</param>
	/// <param name="exitLocation">Where the Cado will fly to.</param>
	public void ShowFreeCado(int amount, float delay, float removalDelay, GameObject parentObject, Vector3 startPosition,Vector3 startRotation, Vector3 exitLocation)
	{
		// The icon is added under the given parent, shows "+" and the amount at depth 10, and
		// tweens to exitLocation for 0.5 s after delay. Destruction is counted from spawn, so
		// removalDelay must exceed delay plus 0.5 for the whole move to be seen; callers use 1 +
		// 0.5 against 4.
		freeCadoIconGO = NGUITools.AddChild(parentObject, FreeCadoIconPrefab);
		freeCadoIconGO.transform.localEulerAngles = startRotation;
		freeCadoIconGO.transform.localPosition = startPosition;
		freeCadoIconGO.GetComponentInChildren<UILabel>().text = "+"+amount;
		freeCadoIconGO.GetComponent<UI2DSprite>().depth = 10;
		Go.to (freeCadoIconGO.transform, .5f, new GoTweenConfig().setDelay (delay).localPosition(exitLocation).setEaseType(GoEaseType.BackIn));
		Destroy (freeCadoIconGO, removalDelay);
	}

    public void ShowAllUI(bool toggle)
    {        
        // Menus includes the in-game group at slot 4, so the main-menu paths call
        // ShowIngameGUI(false) right after showing everything.
        UIActive = toggle;
        for (int i = 0; i < Menus.Length; i++)
        {
            Menus[i].SetActive(toggle);
        }

        for (int j = 0; j < Doodles.Length; j++)
        {
            Doodles[j].SetActive(toggle);
        }

        Background.SetActive(toggle);
        

            // Button labels and locks are refreshed whenever the UI comes back.
            if (toggle)
                UpdateLevelSelectUI();
    }

	//Main menu
	private void TwitterButton()
	{
        PlayClickSound();

		// The reward path runs only while FreeCadoLocationValues[1] is 0. The first click,
		// remembered in PlayerPrefs under IsClickedTwitter, grants 5 lives, reports an achievement
		// and shows the icon. The page opens after 2 s so the icon can be seen, and other states
		// open it at once.
		if (GameManager.Instance.FreeCadoLocationValues[1] == 0)
		{
			if(PlayerPrefs.GetInt("IsClickedTwitter") == 1)
			    StartCoroutine(LaunchSite("http://www.twitter.com/examplegamestudio", 2f));
			else
			{
				PlayerPrefs.SetInt("IsClickedTwitter",1);
				GameObject button = GameObject.Find("LogoMenuTwitter");
				AchievementManager.Instance.ReportAchievement(AchievementEnum.TheBlueBird);
				LifeManager.Instance.AdjustLifeAmount(5);
				// The icon starts 50 units along the button's right axis, flies 200 units the
				// other way and is removed after 4 s.
				ShowFreeCado (5, 1, 4f, Menus[0], button.transform.localPosition + button.transform.right * 50, button.transform.localEulerAngles, button.transform.localPosition + -button.transform.right * 200);
				StartCoroutine(LaunchSite("http://www.twitter.com/examplegamestudio", 2f));
				GameManager.Instance.SetupFreeCadoLocationValues();
			}
		}else
		{			
			StartCoroutine(LaunchSite("http://www.twitter.com/examplegamestudio"));
		}
	}

	private void FacebookButton()
	{
        PlayClickSound();

		// Follows the same pattern as TwitterButton, with its own PlayerPrefs flag and
		// achievement.
		if (GameManager.Instance.FreeCadoLocationValues[1] == 0)
		{
			if(PlayerPrefs.GetInt("IsClickedFacebook") == 1)
				StartCoroutine(LaunchSite("https://www.facebook.com/examplegamestudio", 2f));
			else
			{
				PlayerPrefs.SetInt("IsClickedFacebook",1);
				GameObject button = GameObject.Find("LogoMenuFacebook");
				AchievementManager.Instance.ReportAchievement(AchievementEnum.WeLikeYouToo);
				LifeManager.Instance.AdjustLifeAmount(5);
				ShowFreeCado (5, 1, 4f, Menus[0], button.transform.localPosition + button.transform.right * 50, button.transform.localEulerAngles, button.transform.localPosition + -button.transform.right * 200);
				StartCoroutine(LaunchSite("https://www.facebook.com/examplegamestudio", 2f));
				GameManager.Instance.SetupFreeCadoLocationValues();
			}
		}else
		{
			StartCoroutine(LaunchSite("https://www.facebook.com/examplegamestudio"));
		}
	}

	/// <summary>
	/// Logo menu Play button
	/// </summary>
	private void PlayButton() 
	{
        PlaySwooshClickSound();

        GameManager.Instance.CurrentMenuState = MenuState.LevelSelect;
        
        // Level select is shown before the camera starts moving, so the menu is already visible
        // when the move begins.
        ToggleLevelSelect(true,0);
        TweenCamera(MenuTweenSpeed + LevelSelectBoxesSize, new GoTweenConfig().localPosition(Menus[3].transform.localPosition).localRotation(Menus[3].transform.localRotation).setEaseType(GoEaseType.SineOut));        
	}

	/// <summary>
	/// Logo menu Options button
	/// </summary>
	private void OptionsButton()
	{
        PlaySwooshClickSound();
        GameManager.Instance.CurrentMenuState = MenuState.Options;

        TweenCamera(MenuTweenSpeed, new GoTweenConfig().localPosition(Menus[1].transform.localPosition).localRotation(Menus[1].transform.localRotation).setEaseType(GoEaseType.SineOut));        
	}

	/// <summary>
	/// Logo menu Exit button
	/// </summary>
	private void ExitButton()
	{		
        // Application.Quit has no effect in the editor.
        Application.Quit();
	}


	//Options
	private void OptionsToLogo() 
	{
        PlaySwooshClickSound();

        GameManager.Instance.CurrentMenuState = MenuState.Logo;
        TweenCamera(MenuTweenSpeed, new GoTweenConfig().localPosition(Menus[0].transform.localPosition).localRotation(Menus[0].transform.localRotation).setEaseType(GoEaseType.SineOut)); // tweens camera to logo menu
	}
	private void CreditsButton() 
	{
        PlaySwooshClickSound();
        GameManager.Instance.CurrentMenuState = MenuState.Credits;
        TweenCamera(MenuTweenSpeed, new GoTweenConfig().localPosition(Menus[2].transform.localPosition).localRotation(Menus[2].transform.localRotation).setEaseType(GoEaseType.SineOut)); // tweens camera to credits             
	}
    #region OptionsButtons
    private void ToggleMusic()
    {
        AudioManager.Instance.ToggleMusic();
    }
    private void ToggleSound()
    {
        AudioManager.Instance.ToggleSound();
    }
    #endregion

    //Credits
    private void CreditsToOptions() 
	{
        PlaySwooshClickSound();

        GameManager.Instance.CurrentMenuState = MenuState.Options;

        TweenCamera(MenuTweenSpeed, new GoTweenConfig().localPosition(Menus[1].transform.localPosition).localRotation(Menus[1].transform.localRotation).setEaseType(GoEaseType.SineOut)); // tweens camera to options menu
	}


	//LevelSelect
	private void LevelSelectToLogo() 
	{
        PlaySwooshClickSound();

        GameManager.Instance.CurrentMenuState = MenuState.Logo;
        // Hiding waits 0.8 s, past the default 0.3 s camera move, so the menu stays visible while
        // the view leaves it.
        ToggleLevelSelect(false,.8f);
        TweenCamera(MenuTweenSpeed, new GoTweenConfig().localPosition(Menus[0].transform.localPosition).localRotation(Menus[0].transform.localRotation).setEaseType(GoEaseType.SineOut)); // tweens camera to logo menu   
	}


    #region Ingame
    /// <summary>
    /// A positive delay hides or shows Menus[3] through a coroutine. Zero or a negative delay
    /// applies at once.
    /// </summary>
    private void ToggleLevelSelect(bool toggle, float delay)
    {
        if(delay > 0)
        {
            StartCoroutine(LevelSelectToggleRoutine(toggle,delay));
        }else{
            Menus[3].SetActive(toggle);
        }
    }

    IEnumerator LevelSelectToggleRoutine(bool toggle, float delay)
    {
        yield return new WaitForSeconds(delay);
        Menus[3].SetActive(toggle);
    }
    #endregion
    //Ingame
    /// <summary>
    /// Pauses the game and displays the pause screen
    /// </summary>
    public void Pause()
    {
        PlayClickSound();

        // Ignored on the win screen. The state changes to Paused only from Playing, but the timer
        // is paused and the character frozen whatever the state.
        if (GameManager.Instance.CurrentGameState != GameState.WinScreen)
        {
            GameManager.Instance.PauseTimeTracking(true);
            TogglePauseMenu(true,false);
            if (GameManager.Instance.CurrentGameState == GameState.Playing)
            {
                GameManager.Instance.CurrentGameState = GameState.Paused;
            }
            GameManager.Instance.FreezeCado();                          
        }        
    }
    /// <summary>
    /// Resumes the game and cones in the thingies
    /// </summary>
    public void Resume()
    {
        PlayClickSound();

        // Always restarts time tracking and unfreezes the character. Only a Paused state is turned
        // back into Playing.
        GameManager.Instance.PauseTimeTracking(false);
        TogglePauseMenu(false,false);
        if(GameManager.Instance.CurrentGameState == GameState.Paused)
        {
            GameManager.Instance.CurrentGameState = GameState.Playing;
        }
        GameManager.Instance.UnFreezeCado();
    }




    float next; // The soonest the next click can happen

    float clickRate = 1f; // how many seconds before next click can happen, 0.2 = 5 times a second



    /// <summary>
    /// Shares the next timestamp with the other throttled handlers, so a press within clickRate
    /// seconds of any of them is ignored. Unlike MainMenu, it shows no ads and does not close the
    /// pause or win panels.
    /// </summary>
    public void MainMenuNoAds()
    {
        if(Time.time > next)
        {
            next = Time.time + clickRate;

            GameManager.Instance.FreezeCado();
            LifeManager.Instance.SaveLives();
            GameManager.Instance.LevelTimeTracking(false);

            GameManager.Instance.CurrentGameState = GameState.MainMenu;
            GameManager.Instance.CurrentMenuState = MenuState.Logo;
            GameManager.Instance.CheckForHighestReachedLevel();
            InputManager.Instance.ShowSteeringArrows(false);            

            // ShowAllUI also activates the in-game group, so ShowIngameGUI(false) must follow it.
            ShowAllUI(true);
            ShowIngameGUI(false);
            UpdateLevelSelectUI();
            IngameToLevelSelect();
            // Places the UI root at z = 300 for the menu view.
            GameObject.Find("UI Root").transform.position = new Vector3(0,0,300);
        }
    }

    private void MainMenu()
    {        
        

        if (Time.time > next)
        {
            next = Time.time + clickRate;

            GameManager.Instance.FreezeCado();
            LifeManager.Instance.SaveLives();
			//if time is bigger thann allowed time show add
            if (GameManager.Instance.timeToNextChartBoost < RealTime.time)
            {
                Chartboost.showInterstitial(CBLocation.Default);
            }

            GameManager.Instance.LevelTimeTracking(false);
			//If game is paused make sure that the pause menu is inactive
			if (GameManager.Instance.CurrentGameState == GameState.Paused)
			{
				// The panel snaps off-screen without a tween, and the Resume and Pause buttons are
				// reset by hand because the instant path leaves them alone.
				TogglePauseMenu(false,true);
				ResumeButton.SetActive(false);
				PauseButton.SetActive(true);
			}
			//if the game is at the winScreen make sure the winScreen is inactive
			else if (GameManager.Instance.CurrentGameState == GameState.WinScreen)
				ToggleWinScreen(false, GameManager.Instance.CadoScript.StarComponent.IsCollected,true);

            GameManager.Instance.CurrentGameState = GameState.MainMenu;
            GameManager.Instance.CurrentMenuState = MenuState.Logo;
            GameManager.Instance.CheckForHighestReachedLevel();
			ShowAd();
            InputManager.Instance.ShowSteeringArrows(false);            

            ShowAllUI(true);
            ShowIngameGUI(false);
            UpdateLevelSelectUI();
            IngameToLevelSelect();
            GameObject.Find("UI Root").transform.position = new Vector3(0,0,300);
        }
    }
    #region WinScreen

    private void Retry()
    {
        PlayClickSound();

		// Deactivates Cado, then slides the win screen out. The star flag is still read from
		// CadoScript afterwards.
		GameObject.Find("Cado").SetActive(false);
        ToggleWinScreen(false, GameManager.Instance.CadoScript.StarComponent.IsCollected, false);       
	}
    /// <summary>
    /// Hides the win screen and proceeds to load the next level
    /// </summary>
    private void Next()
    {
        if (Time.time > next)
        {
            // Uses a 2 s throttle instead of clickRate. The pre-increment stores the new level
            // before loading it, so level 4 loads level 5.
            next = Time.time + 2;
            PlayClickSound();

            ToggleWinScreen(false, GameManager.Instance.CadoScript.StarComponent.IsCollected, false);
            GameManager.Instance.LoadLevel(++GameManager.Instance.CurrentLevel, false);	
            GameManager.Instance.CurrentGameState = GameState.Playing;
        }
    }
    #endregion
    #endregion


    /// <summary>
    /// Tweens the pause menu into and out of view
    /// </summary>
    /// <param name="toggle">If set to <c>true</c> turn the menu on and tween it into view.</param>
    private void TogglePauseMenu(bool toggle,bool instant)
    {
        // The tweened path moves the panel over 0.35 s, with a BackOut ease into view or a BackIn
        // ease to the dock, and swaps which of Resume and Pause is visible. The instant path only
        // sets the position.
        if (!instant)
        {
            GoTweenConfig tweenConfig;

            if (toggle)
            {
                tweenConfig = new GoTweenConfig().localPosition(new Vector3(0, 0, 0)).setEaseType(GoEaseType.BackOut);
                ResumeButton.SetActive(true);
                PauseButton.SetActive(false);
            }
            else
            {
                ResumeButton.SetActive(false);
                PauseButton.SetActive(true);
                tweenConfig = new GoTweenConfig().localPosition(pauseScreenExitDock).setEaseType(GoEaseType.BackIn);
            }
            Go.to(PauseMenu.transform, .35f, tweenConfig);
        }
        else
        {
            if (toggle)
            {
                PauseMenu.transform.localPosition = new Vector3(0,0,0);
            }else{
                PauseMenu.transform.localPosition = pauseScreenExitDock;
            }
        }
    }
    #region WinScreen    
    /// <summary>
    /// Tweens the win screen into and out of view
    /// </summary>
    /// <param name="toggle">If set to <c>true</c> turn the screen on and tween it into view.</param>
    /// <param name="starIsPickedUp">If set to <c>true</c> star is picked up.</param>
    public void ToggleWinScreen(bool toggle, bool starIsPickedUp,bool instant)
    {
        if (!instant)
        {
            // The star is shown or hidden before the panel moves, on both the tweened and the
            // instant path.
            winScreenStar.SetActive(starIsPickedUp);   

            GoTweenConfig tweenConfig;
            if (toggle)
            {
                tweenConfig = new GoTweenConfig().localPosition(new Vector3(0, 0, 0)).setEaseType(GoEaseType.BackOut);
            }
            else
            {
                tweenConfig = new GoTweenConfig().localPosition(winScreenExitDock).setEaseType(GoEaseType.BackIn);
            }

            Go.to(WinScreen.transform, .35f, tweenConfig);

        }
        else
        {
            winScreenStar.SetActive(starIsPickedUp);   
            if (toggle)
            {
                WinScreen.transform.localPosition = new Vector3(0, 0, 0);
            }
            else
            {
                WinScreen.transform.localPosition = winScreenExitDock;
            }
        }
    }
    #endregion

    /// <summary>
    /// Dock positions off-screen, also used by SetupIngame and ShowIngameGUI. Field initialisers
    /// run before Awake, so they are ready there.
    /// </summary>
    Vector3 winScreenExitDock = new Vector3(0,-750,0);
    Vector3 pauseScreenExitDock = new Vector3(700,0,0);

    void IngameToLevelSelect()
    {
        // Unlike TweenCamera, this moves the camera's parent and does not tween the life display.
        Go.to(NGUICamera.transform.parent.transform, MenuTweenSpeed, new GoTweenConfig().localPosition(Menus[3].transform.localPosition).setEaseType(GoEaseType.SineOut));        
    }

    public void ShowIngameGUI(bool toggle)
    {
        // Showing parks both panels at their docks, ready to tween in. Hiding pushes them to x =
        // 2000.
        if(toggle)
        {
            WinScreen.transform.localPosition = winScreenExitDock;
            PauseMenu.transform.localPosition = pauseScreenExitDock;
        }else{
            WinScreen.transform.localPosition = new Vector3(2000,0,0);            
            PauseMenu.transform.localPosition = new Vector3(2000, 0, 0); 
        }        
        Menus[4].SetActive(toggle);
    }	

    private void TweenCamera(float tweenSpeed, GoTweenConfig tweenConfig)
    {        
        // One config drives both tweens, so the camera and the life display move to the same local
        // target over the same time.
        Go.to(NGUICamera.transform, tweenSpeed, tweenConfig);       
        Go.to(lifeGUI.transform, tweenSpeed, tweenConfig);       
    }

    #region WinJumpToCheckpointFunctiondefs
    private void PausedResumeBtn()
    {
        // Throttled by the shared next timestamp, then plays the click and resumes.
        if (Time.time > next)
        {
            next = Time.time + clickRate;

            PlayClickSound();
            ResumeBtn();
        }
    }

    public void CompletedRetryBtn()
    {        
        if (Time.time > next)
        {
            next = Time.time + clickRate;

            // Rewinds the win animation before running the retry.
            Completed(false);
            RetryBtn();            
        }
    }

    public void NextBtn()
    {
        if (Time.time > next)
        {
            next = Time.time + clickRate;

            // Rewinds the win animation, then loads the level after the current one and returns to
            // play.
            PlayClickSound();
            Completed(false);
			GameManager.Instance.LoadLevel(++GameManager.Instance.CurrentLevel, false);		
            GameManager.Instance.CurrentGameState = GameState.Playing;
        }
    }
    #endregion
}
