/*
 * Plays the first level and checks steering, pickups, gravity switches, the portal, the win and
 * pause screens, and collider buttons clicked by mouse. Level is the transform that input turns,
 * and Angle reads its tilt. Several tests pass a setup action to StartGame that stores a level
 * result before play starts. Level numbers given to PlayLevel and Player.Level start at 1, while
 * Game.CurrentLevel and SaveManager count from 0.
 */
using System;
using UnityEngine;
using Xunit;

public class PlayTests : GameTest {
    private static Transform Level {
        get { return InputManager.Instance.Level; }
    }

    /// <summary>
    /// Euler z lies in 0 to 360, so values above 180 are shifted down by 360. For example, 350
    /// becomes -10, which makes left turns positive and right turns negative.
    /// </summary>
    private static float Angle(Transform transform) {
        var z = transform.rotation.eulerAngles.z;
        return z > 180 ? z - 360 : z;
    }

    [Fact]
    public void HoldingAnArrowTurnsLevelAndBallGrowsTheArrowAndReleaseReportsTheTime() {
        StartGame();
        PlayLevel(1);
        var reports = "";
        // Each rotate event is appended as the direction flag and its seconds to one decimal, so
        // two events read "False 0.5True 0.2".
        Action<bool, float> report = (right, seconds) => reports += right + " " + seconds.ToString("0.0");
        // EventManager is a shared instance, so the finally block removes the handler to keep it
        // from firing in later tests.
        EventManager.Instance.OnRotate += report;
        try {
            var arrow = Get("SteeringArrowLeft");
            arrow.SendMessage("Down", null);
            Player.Wait(0.5f);
            // While the arrow is held it is scaled to 1.5, and within 0.2 s after release it is
            // back to 1.
            Assert.Equal(1.5f, arrow.transform.localScale.x, 3);
            // Half a second at up to 110 degrees per second reaches at most 55 degrees; the lower
            // bound of 40 leaves room for the ease-in.
            Assert.InRange(Angle(Level), 40, 55);
            // The ball turns with the level but lags behind, at 75 to 85 percent of the level's
            // angle.
            Assert.InRange(Angle(Game.CadoObject.transform), 0.75f * Angle(Level), 0.85f * Angle(Level));
            arrow.SendMessage("Up", null);
            Assert.Equal("False 0.5", reports);
            Player.Wait(0.2f);
            Assert.Equal(1, arrow.transform.localScale.x, 3);

            Player.Hold("SteeringArrowRight", 0.2f);
            Assert.Equal("False 0.5True 0.2", reports);
        } finally {
            EventManager.Instance.OnRotate -= report;
        }
    }

    [Fact]
    public void InputEasesInOverAFewFramesAndDeceleratesToRestAfterRelease() {
        StartGame();
        PlayLevel(1);
        var arrow = Get("SteeringArrowRight");
        arrow.SendMessage("Down", null);
        Player.Wait(Player.Frame);
        var firstFrame = Angle(Level);
        Player.Wait(0.2f);
        var before = Angle(Level);
        Player.Wait(Player.Frame);
        var fullFrame = Angle(Level) - before;
        // A full-speed frame turns -110/60, about -1.83 degrees, since turning right is negative.
        Assert.Equal(-110 / 60f, fullFrame, 2);
        // The first frame turns less than a full frame but more than half of one, so it lies
        // between about -1.83 and -0.92 degrees.
        Assert.InRange(firstFrame, fullFrame, 0);
        Assert.True(firstFrame > fullFrame / 2);

        arrow.SendMessage("Up", null);
        // After release, 0.1 s is enough to decelerate; the angle must then stay the same to three
        // decimals for another 0.2 s.
        Player.Wait(0.1f);
        var stopped = Angle(Level);
        Player.Wait(0.2f);
        Assert.Equal(stopped, Angle(Level), 3);
    }

    [Fact]
    public void OutsidePlayTheLevelDoesNotTurn() {
        StartGame();
        PlayLevel(1);
        Player.Click("Pause");
        var arrow = Get("SteeringArrowLeft");
        arrow.SendMessage("Down", null);
        Player.Wait(0.3f);
        arrow.SendMessage("Up", null);
        // While paused, holding an arrow leaves the level at zero degrees.
        Assert.Equal(0, Angle(Level), 3);
    }

    [Fact]
    public void TheKeyOpensTheDoor() {
        StartGame();
        PlayLevel(1);
        Assert.True(Player.Touch("Key"));
        Assert.Equal(1, Game.CadoScript.DoorsOpened);
        Assert.Equal(1, Count("sound: lock open"));
        Assert.True(Get("Door").GetComponent<AnimationScript>().IsActivated);
        Player.Wait(1.1f);
        // The door is destroyed about a second after its opening animation starts.
        Assert.Null(GameObject.Find("Door"));
    }

    [Fact]
    public void TheStarIsGoldUntilWonWithItThenSilverAndIsCollectedOnTouch() {
        StartGame();
        PlayLevel(1);
        Assert.Same(Game.goldStarTexture, Get("Star").renderer.material.mainTexture);
        Player.Touch("Star");
        Assert.True(Game.CadoScript.StarComponent.IsCollected);
        Assert.Equal(1, Count("sound: star pick-up"));

        // Storing a win with the star for level index 0 before play makes the star show silver
        // instead of gold.
        StartGame(() => SaveManager.Instance.SaveLevel(0, true));
        PlayLevel(1);
        Assert.Same(Game.silverStarTexture, Get("Star").renderer.material.mainTexture);
    }

    [Fact]
    public void TheGravitySwitchFlipsGravityOnceInTwoSecondsAndTheNextLevelPointsItDown() {
        StartGame();
        PlayLevel(1);
        Player.Touch("GravityShift");
        Assert.True(Physics.gravity.y > 0);
        // A second touch straight away is ignored, and gravity stays upward. After two seconds, a
        // touch flips it back down, so two shifts are counted.
        Player.Touch("GravityShift");
        Assert.True(Physics.gravity.y > 0);
        Player.Wait(2);
        Player.Touch("GravityShift");
        Assert.True(Physics.gravity.y < 0);
        Assert.Equal(2, Game.CadoScript.GravityShifts);

        Player.Touch("GravityShift");
        // Loading a level resets gravity to -9.81 downward, even though the last touch had flipped
        // it up.
        Game.LoadLevel(0, false);
        Assert.Equal(-9.81f, Physics.gravity.y, 3);
    }

    [Fact]
    public void TheWrongWayAchievementIsReportedOnlyInTheFirstLevel() {
        StartGame(() => SaveManager.Instance.SaveLevel(0, false));
        PlayLevel(1);
        Player.Touch("AchievementTrigger");
        Assert.Equal(1, Count("achievement: WrongWay"));

        // The same trigger in the second level reports nothing new, so the count stays at 1.
        Game.LoadLevel(1, false);
        Player.Wait(0.1f);
        Player.Touch("AchievementTrigger");
        Assert.Equal(1, Count("achievement: WrongWay"));
    }

    [Theory]
    [InlineData(true, 2)]
    [InlineData(false, 1)]
    public void ThePortalEndsTheLevelSavesItAndOpensTheNext(bool withStar, int saved) {
        StartGame();
        PlayLevel(1);
        if(withStar)
            Player.Touch("Star");
        Player.Touch("Portal");
        Assert.Equal(GameState.WinScreen, Game.CurrentGameState);
        Assert.True(Game.CadoScript.didWin);
        Assert.True(Game.CadoObject.GetComponent<Rigidbody>().isKinematic);
        // The stored value is 2 for a win with the star and 1 without, as the inline data pairs.
        Assert.Equal(saved, SaveManager.Instance.LoadLevel(0));
        Assert.Equal(1, GameManager.HighestLevelReached);
        Assert.Equal(withStar, Get("WinScreenGotStar").activeSelf);
        Player.Wait(0.5f);
        Assert.Equal(Vector3.zero, Get("WinScreenPanel").transform.localPosition);

        Player.Click("MainMenuWin");
        Player.Click("LogoMenuPlay");
        // After the win, Play from the logo menu opens level 2, whose index is 1.
        Assert.True(Player.Level(2));
        Assert.Equal(1, Game.CurrentLevel);
    }

    [Fact]
    public void NextLoadsTheFollowingLevelOnceForADoubleTap() {
        StartGame();
        PlayLevel(1);
        Player.Touch("Portal");
        Player.Click("Next");
        // A double tap must load only one level: the index becomes 1, not 2.
        Player.Click("Next");
        Assert.Equal(1, Game.CurrentLevel);
        Assert.Equal(GameState.Playing, Game.CurrentGameState);
        Assert.NotNull(GameObject.Find("Level 2(Clone)"));
        Player.Wait(0.1f);
        // The old level object is gone only after a short wait, because Unity destroys objects at
        // the end of the frame.
        Assert.Null(GameObject.Find("Level 1(Clone)"));
        Assert.Equal("2", Label("LevelNum"));
    }

    [Fact]
    public void RetryAfterAWinReplaysTheLevelWithoutCostingALife() {
        StartGame();
        PlayLevel(1);
        Player.Touch("Portal");
        Player.Click("Retry");
        Player.Wait(0.1f);
        Assert.Equal(0, Game.CurrentLevel);
        Assert.Equal(GameState.Playing, Game.CurrentGameState);
        Assert.True(Game.CadoObject.activeSelf);
        Assert.False(Game.CadoScript.didWin);
        // Retrying after a win costs no life, so lives stay at 10.
        Assert.Equal("10", Label("CurrentLives"));
    }

    [Fact]
    public void MainMenuFromTheWinScreenShowsAnAdAndOnlyOneAdIn20Minutes() {
        StartGame();
        PlayLevel(1);
        Player.Touch("Portal");
        Player.Wait(0.5f);
        Player.Click("MainMenuWin");
        Assert.Equal(GameState.MainMenu, Game.CurrentGameState);
        Assert.Equal(MenuState.Logo, Game.CurrentMenuState);
        Assert.True(Game.CadoObject.GetComponent<Rigidbody>().isKinematic);
        Assert.False(Get("Ingame").activeSelf);
        // Leaving the win screen moves its panel back out to x = 2000.
        Assert.Equal(new Vector3(2000, 0, 0), Get("WinScreenPanel").transform.localPosition);
        Assert.Equal(2, Count("show interstitial"));

        Player.Wait(1.1f);
        Player.Level(1);
        Player.Click("Pause");
        Player.Click("MainMenuPause");
        Assert.Equal(3, Count("show interstitial"));
    }

    [Fact]
    public void PauseHoldsTheBallAndResumeReleasesIt() {
        StartGame();
        PlayLevel(1);
        Player.Click("Pause");
        Assert.Equal(GameState.Paused, Game.CurrentGameState);
        Assert.True(Game.CadoObject.GetComponent<Rigidbody>().isKinematic);
        Assert.True(Get("ResumeInGame").activeSelf);
        Player.Wait(0.5f);
        Assert.Equal(Vector3.zero, Get("PausePanel").transform.localPosition);

        Player.Click("Resume");
        Assert.Equal(GameState.Playing, Game.CurrentGameState);
        Assert.False(Game.CadoObject.GetComponent<Rigidbody>().isKinematic);
        Assert.False(Get("ResumeInGame").activeSelf);
        Assert.True(Get("Pause").activeSelf);

        Player.Wait(1);
        Player.Click("Pause");
        Player.Click("MainMenuPause");
        // The pattern accepts 1.0 or 1.1 seconds, so frame timing around the one-second wait still
        // passes.
        Assert.Matches(@"Level 1 played for 1\.[01] s", Output.ToString());
    }

    [Fact]
    public void PauseIsIgnoredOnTheWinScreen() {
        StartGame();
        PlayLevel(1);
        Player.Touch("Portal");
        Player.Click("Pause");
        Assert.Equal(GameState.WinScreen, Game.CurrentGameState);
        Assert.False(Get("ResumeInGame").activeSelf);
    }

    [Fact]
    public void AMouseClickOnAColliderButtonRunsTheHandlerOfItsName() {
        StartGame();
        PlayLevel(1);
        // The first mouse point hits no button, so play continues; the point at (303, 864) hits
        // the pause button's collider.
        Player.Mouse(303, 300);
        Assert.Equal(GameState.Playing, Game.CurrentGameState);

        Player.Mouse(303, 864);
        Assert.Equal(GameState.Paused, Game.CurrentGameState);

        // The handler is chosen by the collider's name, so renaming the same button makes it act
        // as resume.
        Get("PauseBtn").name = "PausedResumeBtn";
        Player.Mouse(303, 864);
        Assert.Equal(GameState.Playing, Game.CurrentGameState);

        Get("PausedResumeBtn").name = "PauseBtn";
        Player.Mouse(303, 864);
        // A click right after the previous one does not resume, while one a second later does, so
        // quickly repeated clicks are dropped.
        Get("PauseBtn").name = "PausedResumeBtn";
        Player.Mouse(303, 864);
        Assert.Equal(GameState.Paused, Game.CurrentGameState);
        Player.Wait(1);
        Player.Mouse(303, 864);
        Assert.Equal(GameState.Playing, Game.CurrentGameState);
    }

    [Fact]
    public void TheNextColliderButtonRewindsTheWinAnimationAndLoadsTheNextLevel() {
        StartGame();
        PlayLevel(1);
        Player.Touch("Portal");
        // Renaming the button to the Next handler's name triggers the next-level path through the
        // same collider.
        Get("PauseBtn").name = "NextBtn";
        Player.Mouse(303, 864);
        var entrance = Get("GUI_WinScreen").animation["LevelWinEntrance"];
        // The win entrance animation is rewound: it plays backward (speed -1) starting from its
        // end.
        Assert.Equal(-1, entrance.speed);
        Assert.Equal(entrance.length, entrance.time);
        Assert.Equal(1, Game.CurrentLevel);
        Assert.Equal(GameState.Playing, Game.CurrentGameState);
    }
}
