/*
 * Tracks a life count and a separate heart count in PlayerPrefs and refills lives on a wall-clock
 * timer. Setup, run from Start, loads both counts and the restock date, then shows the timer if
 * lives are below 10. While lives are short, Update refills them all at once as soon as
 * DateTime.Now passes the restock date, and refreshes the labels every frame. timerActive guards
 * TotalRestockDateSet so a running countdown is not pushed back; RestockLife and AdjustLifeAmount
 * clear it before asking for a new date.
 */
using UnityEngine;
using System;

/// <summary>
/// Lifemanager manages heart-related values, data and functions
/// </summary>
public class LifeManager: MonoBehaviour {
    public const int DefaultHeartAmount = 10;
    public const int DefaultHeartTimer = 10; // 10 Minutes
    private bool unlimitedLives = false;

    private int currentLives;

    /// <summary>
    /// hearthAmount is a separate count spent by LooseHeart; defaultLifeAmount is the value lives
    /// refill to there.
    /// </summary>
    private int hearthAmount = DefaultHeartAmount;
    private int defaultLifeAmount = DefaultHeartAmount;
    private bool timerActive = false;

    private DateTime restockDate;

    public GameObject unLimitedSprite;
    public static LifeManager Instance { get; private set; }

    public int CurrentLives {
        get { return currentLives; }
        // Negative results clamp to 0, so AdjustLifeAmount(-5) with 3 lives leaves 0.
        private set { currentLives = value < 0 ? 0 : value; }
    }
    public int HearthAmount {
        get { return hearthAmount; }
    }
    public int DefaultLifeAmount {
        get { return defaultLifeAmount; }
        private set { defaultLifeAmount = value; }
    }
    public DateTime RestockDate {
        get { return restockDate; }
        private set { restockDate = value; }
    }

    //  Lives:  __X_
    //  Time til restock:  00:___
    private UILabel lifeAmountText;
    private UILabel TotalTimeLabel;

    private void Awake() {
        Instance = this;
        lifeAmountText = GameObject.Find("CurrentLives").GetComponent<UILabel>();
        TotalTimeLabel = GameObject.Find("LabelTimer").GetComponent<UILabel>();
    }

    private void Start() {
        Setup();
    }

    private void Setup() {
        LoadLives();
        LoadRestockDate();
        UpdateUI();
        // Lives, not the stored heart count, decide whether the timer shows.
        if(currentLives < DefaultHeartAmount) {
            timerActive = true;
            GUIManager.Instance.ShowLifeTimer(true);
        } else {
            GUIManager.Instance.ShowLifeTimer(false);
        }
        GUIManager.Instance.HideBuyLifeMenu();
    }

    private void Update() {
        if(currentLives < DefaultHeartAmount) {
            if(DateTime.Now > restockDate) {
                RestockLife();
            }
            UpdateUI();
        }
    }


    #region Behavior state functions 
    public void ShowUI(bool toggle) {
        lifeAmountText.gameObject.SetActive(toggle);
        if(toggle)
            UpdateUI();
    }

    public void UpdateUI() {
        if(unlimitedLives) {
            // The unlimited sprite shows and the count label is blanked; the timer label is left
            // as it was.
            unLimitedSprite.active = true;
            lifeAmountText.text = string.Empty;
            return;
        } else
            lifeAmountText.text = string.Empty + currentLives;

        if(currentLives < DefaultHeartAmount) {
            // Only the Minutes and Seconds components are used, unpadded, so 3 minutes 5 seconds
            // shows as 3:5.
            TotalTimeLabel.text = (restockDate - DateTime.Now).Minutes + ":" + (restockDate - DateTime.Now).Seconds;
        } else {
            TotalTimeLabel.text = "-";
        }
    }

    public void AdjustLifeAmount(int amount) {
        // No change after a win or with unlimited lives; the gain or loss event fires before the
        // int.MaxValue check, so switching to unlimited also raises OnGetCado.
        if(GameManager.Instance.CadoScript.didWin)
            return;
        if(unlimitedLives)
            return;

        EventManager.Instance.SafeEventCall(amount > 0 ? EventManager.Instance.OnGetCado : EventManager.Instance.OnLooseCado);

        // Passing int.MaxValue switches to unlimited lives and leaves the count as it is.
        if(amount == int.MaxValue) {
            UnlimitedHeart();
            amount = 0;
        }

        // A new countdown starts only when lives fall from full; later losses leave it running.
        if(CurrentLives >= DefaultHeartAmount && CurrentLives + amount < DefaultHeartAmount) {
            // Clearing the flag lets TotalRestockDateSet replace the older stored date; example:
            // -1 at 10 lives starts a fresh ten-minute countdown, while a later -1 at 9 keeps it.
            timerActive = false;
            SetRestockDate();
        }

        CurrentLives += amount;
        SaveLives();
        UpdateUI();
    }

    public void RestockLife() {
        // Refills lives to 10 in one step, then clears the flag so a new date ten minutes out is
        // stored.
        if(currentLives < DefaultHeartAmount) {
            timerActive = false;
            CurrentLives = DefaultHeartAmount;
            SaveLives();
            // Always false here, because lives were just set to 10.
            GUIManager.Instance.ShowLifeTimer((CurrentLives < DefaultHeartAmount));
            EventManager.Instance.SafeEventCall(EventManager.Instance.OnGetHeart);
            SetRestockDate();
            UpdateUI();
        }
    }
    #endregion

    #region Loading / Saving
    public void SaveLives() {
        // Both counts persist on every change; LoadLives falls back to 10 for each when its key is
        // missing.
        PlayerPrefs.SetInt("CurrentLives", CurrentLives);
        PlayerPrefs.SetInt("HearthAmount", hearthAmount);
    }

    public void LoadLives() {
        CurrentLives = PlayerPrefs.GetInt("CurrentLives", defaultLifeAmount);
        hearthAmount = PlayerPrefs.GetInt("HearthAmount", hearthAmount);
    }

    public void SaveRestockDate() {
        PlayerPrefs.SetString("RestockDate", restockDate.ToString());
    }

    public void LoadRestockDate() {
        // With no stored date the fallback is year 10, already past, so a player loaded short of
        // lives refills on the first Update.
        restockDate = Convert.ToDateTime(PlayerPrefs.GetString("RestockDate", new DateTime(10, 10, 10).ToString()));
    }

    public void SetRestockDate() {
        TotalRestockDateSet();
        SaveRestockDate();
    }

    #endregion

    #region Hearts

    /// <summary>
    /// Spends one heart unless unlimited and refills lives to the default; the timer here follows
    /// the heart count, and SetRestockDate only sets a date if no countdown is running.
    /// </summary>
    public void LooseHeart() {
        if(!unlimitedLives) {
            hearthAmount--;
            EventManager.Instance.SafeEventCall(EventManager.Instance.OnLooseHeart);
        }

        CurrentLives = defaultLifeAmount;

        if(hearthAmount < DefaultHeartAmount) {
            GUIManager.Instance.ShowLifeTimer(true);
            SetRestockDate();
        } else {
            timerActive = false;
            GUIManager.Instance.ShowLifeTimer(false);
        }
    }

    public void UnlimitedHeart() {
        unlimitedLives = true;
    }

    public void TotalRestockDateSet() {
        // Only the first call after timerActive is cleared sets a date, ten minutes from now;
        // later calls keep the running countdown.
        if(!timerActive) {
            timerActive = true;
            restockDate = DateTime.Now.AddMinutes(DefaultHeartTimer);
        }
    }
    #endregion
}
