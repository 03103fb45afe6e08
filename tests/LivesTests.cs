/*
 * Plays the lives and shop flow: lives and restock time written to PlayerPrefs before the scene
 * loads, a lost ball costing a life, the shop freezing play, the countdown label and the refill
 * once the restock time has passed. Lives writes both keys, and StartGame runs it after clearing
 * the prefs so each test starts from those values alone.
 */
using System;
using UnityEngine;
using Xunit;

public class LivesTests : GameTest {
    private static void Lives(int lives, DateTime restock) {
        PlayerPrefs.SetInt("CurrentLives", lives);
        // Stored with DateTime.ToString, so the text follows the current culture's format.
        PlayerPrefs.SetString("RestockDate", restock.ToString());
    }

    [Fact]
    public void TheShopOpensFreezesPlayAndCancelResumesIt() {
        StartGame();
        PlayLevel(1);
        Player.Click("PlusCado");
        Assert.Equal(GameState.Shop, Game.CurrentGameState);
        Assert.Equal(MenuState.Shop, Game.CurrentMenuState);
        Assert.True(Get("LifeShop").activeSelf);
        Assert.True(Game.CadoObject.GetComponent<Rigidbody>().isKinematic);
        // A tap on the screen while the shop is open must not change the state.
        Player.Mouse(303, 864);
        Assert.Equal(GameState.Shop, Game.CurrentGameState);

        Player.Click("CanceLButtonLifeshopMenu");
        Assert.False(Get("LifeShop").activeSelf);
        Assert.Equal(GameState.Playing, Game.CurrentGameState);
        Assert.False(Game.CadoObject.GetComponent<Rigidbody>().isKinematic);
    }

    [Fact]
    public void LosingTheLastLifeOpensTheShopWhoseCancelGoesToTheLogoMenu() {
        StartGame(() => Lives(1, DateTime.Now.AddMinutes(5)));
        PlayLevel(1);
        // This tap loses the ball; with one life left the count drops to 0 and the shop opens.
        Player.Mouse(167, 864);
        Player.Wait(0.1f);
        Assert.Equal("0", Label("CurrentLives"));
        Assert.Equal(GameState.Shop, Game.CurrentGameState);
        Assert.True(Get("LifeShop").activeSelf);
        Assert.True(Game.CadoObject.GetComponent<Rigidbody>().isKinematic);
        // The timer is hidden while the shop covers it and shown again after cancel.
        Assert.False(Get("LifeTimer").activeSelf);
        Player.Click("CanceLButtonLifeshopMenu");
        Assert.Equal(GameState.MainMenu, Game.CurrentGameState);
        Assert.Equal(MenuState.Logo, Game.CurrentMenuState);
        Assert.True(Get("LifeTimer").activeSelf);
        Assert.Equal("MainMenuCamera", GUIManager.Instance.CurrenctCamera.name);
        Assert.True(Get("LogoMenu").activeSelf);
        Assert.False(Get("Ingame").activeSelf);
        Assert.True(Player.Click("LogoMenuPlay"));
    }

    [Fact]
    public void ClosingTheShopFromTheMenuRestoresTheMenuState() {
        StartGame();
        Player.Click("CurrentLives");
        Player.Click("CanceLButtonLifeshopMenu");
        Assert.Equal(GameState.MainMenu, Game.CurrentGameState);
        // With fresh prefs the lives are full, so no countdown shows after the shop closes from
        // the menu.
        Assert.False(Get("LifeTimer").activeSelf);
    }

    [Fact]
    public void ALostBallCostsALifeAndStartsTheTenMinuteTimerOnlyWhenFallingFromFull() {
        StartGame();
        PlayLevel(1);
        Assert.False(Get("LifeTimer").activeSelf);
        Player.Mouse(167, 864);
        Player.Wait(0.1f);
        Assert.Equal("9", Label("CurrentLives"));
        Assert.True(Get("LifeTimer").activeSelf);
        Assert.Equal(GameState.Playing, Game.CurrentGameState);
        Assert.True(Game.CadoObject.activeSelf);
        var restock = LifeManager.Instance.RestockDate;
        // The countdown starts just under 10 minutes ahead, so the label reads 9:5x; a second loss
        // from 9 leaves the restock time as it was.
        Assert.InRange(restock, DateTime.Now.AddMinutes(9.9), DateTime.Now.AddMinutes(10));
        Assert.StartsWith("9:5", Label("LabelTimer"));

        Player.Mouse(167, 864);
        Player.Wait(0.1f);
        Assert.Equal("8", Label("CurrentLives"));
        Assert.Equal(restock, LifeManager.Instance.RestockDate);
        Assert.Equal(8, PlayerPrefs.GetInt("CurrentLives"));
    }

    [Fact]
    public void SavedLivesLoadWithTheTimerShowing() {
        StartGame(() => Lives(4, DateTime.Now.AddMinutes(5)));
        Assert.Equal("4", Label("CurrentLives"));
        Assert.True(Get("LifeTimer").activeSelf);
        // Five minutes ahead, read a moment later, shows as 4:5x.
        Assert.StartsWith("4:5", Label("LabelTimer"));
    }

    [Fact]
    public void OnceTheRestockTimePassesLivesRefillToTenAndTheNextLossStartsANewCountdown() {
        StartGame(() => Lives(3, DateTime.Now.AddMinutes(-1)));
        // A restock time in the past refills to 10 on the next frame and hides the timer.
        Player.Wait(Player.Frame);
        Assert.Equal("10", Label("CurrentLives"));
        Assert.Equal("-", Label("LabelTimer"));
        Assert.False(Get("LifeTimer").activeSelf);
        Assert.Equal(10, PlayerPrefs.GetInt("CurrentLives"));

        PlayLevel(1);
        var lost = DateTime.Now;
        Player.Mouse(167, 864);
        Player.Wait(0.1f);
        Assert.Equal("9", Label("CurrentLives"));
        // The new countdown is 10 minutes from the moment of the loss.
        Assert.InRange(LifeManager.Instance.RestockDate, lost.AddMinutes(10), DateTime.Now.AddMinutes(10));
    }

    [Fact]
    public void UnlimitedLivesHideTheCountAndCostNothing() {
        StartGame();
        // int.MaxValue gives unlimited lives: the count label empties and a sprite shows instead.
        LifeManager.Instance.AdjustLifeAmount(int.MaxValue);
        Assert.Equal("", Label("CurrentLives"));
        Assert.True(Get("UnlimitedSprite").activeSelf);
        var saved = PlayerPrefs.GetInt("CurrentLives");
        Assert.Equal(10, saved);
        // Saved lives stay 10 and no restock time is stored, since GetString gives the null
        // default only when no string is kept under the key.
        Assert.Null(PlayerPrefs.GetString("RestockDate", null));

        PlayLevel(1);
        Player.Click("Pause");
        Player.Click("Retry");
        Player.Wait(0.1f);
        // Retrying a level does not change the saved count.
        Assert.Equal(saved, PlayerPrefs.GetInt("CurrentLives"));
    }
}
