/*
 * Drives the splash and main menus through simulated clicks and waits, then checks game state,
 * menu state, labels, camera positions and recorded sounds, achievements and URL opens. Most tests
 * begin with StartGame and read objects through Get and Label. Count checks how often a given
 * message was recorded, so repeated taps can be told apart from first ones.
 */
using UnityEngine;
using Xunit;

public class MenuTests : GameTest {
    [Fact]
    public void SplashLoadsTheGameSceneAfterTwoSecondsWithTheLogoMenu() {
        // Saved preferences are wiped so lives and claimed bonuses start from their defaults,
        // which is why ten lives are expected.
        PlayerPrefs.DeleteAll();
        Scenes.Register();
        Engine.LoadScene("Splash");
        // The waits bracket the two-second load: at 1.9 s no GUIManager exists yet, and at 2.1 s
        // it does.
        Player.Wait(1.9f);
        Assert.Null(GameObject.Find("GUIManager"));

        Player.Wait(0.2f);
        Assert.NotNull(GameObject.Find("GUIManager"));
        Assert.Equal(GameState.MainMenu, Game.CurrentGameState);
        Assert.Equal(MenuState.Logo, Game.CurrentMenuState);
        Assert.True(Get("LogoMenu").activeInHierarchy);
        Assert.False(Get("LevelSelectMenu").activeSelf);
        Assert.False(Get("Ingame").activeSelf);
        Assert.Equal("10", Label("CurrentLives"));
        // Before any level is played, the timer label shows a dash.
        Assert.Equal("-", Label("LabelTimer"));
        Assert.Equal("MainMenuCamera", GUIManager.Instance.CurrenctCamera.name);
    }

    [Fact]
    public void OptionsCreditsAndBackMoveTheMenuCamera() {
        StartGame();
        // Menus switch by moving this camera, not the panels, so each menu state is checked by
        // matching the camera's local position to that menu's panel.
        var camera = Get("NGUICamera").transform;

        Player.Click("LogoMenuOptions");
        // Half a second lets the camera move finish before positions are compared.
        Player.Wait(0.5f);
        Assert.Equal(MenuState.Options, Game.CurrentMenuState);
        Assert.Equal(Get("OptionsMenu").transform.localPosition, camera.localPosition);

        Player.Click("OptionsCredits");
        Player.Wait(0.5f);
        Assert.Equal(MenuState.Credits, Game.CurrentMenuState);
        Assert.Equal(Get("CreditsMenu").transform.localPosition, camera.localPosition);

        // Back from Credits returns to Options, not to the logo menu; only back from Options
        // reaches the logo menu.
        Player.Click("CreditsBack");
        Player.Wait(0.5f);
        Assert.Equal(MenuState.Options, Game.CurrentMenuState);

        Player.Click("OptionsBack");
        Player.Wait(0.5f);
        Assert.Equal(MenuState.Logo, Game.CurrentMenuState);
        Assert.Equal(Get("LogoMenu").transform.localPosition, camera.localPosition);
    }

    [Fact]
    public void MusicAndSoundButtonsToggleTheirSourcesAndMutedSoundPrintsNothing() {
        StartGame();
        // Each click flips only its own source's mute flag, so the clicks at the end unmute both
        // again.
        Player.Click("OptionsMusic");
        Assert.True(AudioManager.Instance.MusicSource.mute);
        Assert.False(AudioManager.Instance.SoundSource.mute);

        Player.Click("OptionsSound");
        Player.Click("LogoMenuOptions");
        Assert.True(AudioManager.Instance.SoundSource.mute);
        // With sound muted, opening Options must record no swoosh click.
        Assert.Equal(0, Count("sound: swoosh click"));

        Player.Click("OptionsMusic");
        Player.Click("OptionsSound");
        Assert.False(AudioManager.Instance.MusicSource.mute);
        Assert.False(AudioManager.Instance.SoundSource.mute);
    }

    [Fact]
    public void ExitQuits() {
        StartGame();
        Player.Click("LogoMenuExit");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void FirstSocialTapGivesFiveLivesAndTheAchievementThenOpensTheSiteAfterTwoSeconds() {
        StartGame();
        // A first tap adds five lives (10 to 15), reports the achievement once and shows the bonus
        // icon. The site opens between 1.8 s and 2.1 s, and the icon is gone by 4.1 s.
        Player.Click("LogoMenuTwitter");
        Assert.Equal("15", Label("CurrentLives"));
        Assert.Equal(1, Count("achievement: TheBlueBird"));
        Assert.NotNull(GameObject.Find("FreeCadoIcon(Clone)"));
        Player.Wait(1.8f);
        Assert.Equal(0, Count("open url"));
        Player.Wait(0.3f);
        Assert.Equal(1, Count("open url: http://www.twitter.com/examplegamestudio"));
        Player.Wait(2);
        Assert.Null(GameObject.Find("FreeCadoIcon(Clone)"));

        // Tapping again gives no more lives and no second achievement, but the site still opens
        // within 2.1 s.
        Player.Click("LogoMenuTwitter");
        Player.Wait(2.1f);
        Assert.Equal("15", Label("CurrentLives"));
        Assert.Equal(1, Count("achievement: TheBlueBird"));
        Assert.Equal(2, Count("open url: http://www.twitter.com/examplegamestudio"));
    }

    [Fact]
    public void OnceBothSocialBonusesAreClaimedATapOpensTheSiteAtOnce() {
        StartGame();
        // Claiming both bonuses gives 10 + 5 + 5 = 20 lives and the shared achievement once. The
        // second entry of FreeCadoLocationValues then holds 1.
        Player.Click("LogoMenuTwitter");
        Player.Click("LogoMenuFacebook");
        Assert.Equal("20", Label("CurrentLives"));
        Assert.Equal(1, Count("achievement: WeLikeYouToo"));
        Assert.Equal(1, Game.FreeCadoLocationValues[1]);

        // With no wait, the site opens on the tap itself, and lives stay at 20.
        Player.Click("LogoMenuFacebook");
        Assert.Equal(1, Count("open url: https://www.facebook.com/examplegamestudio"));
        Assert.Equal("20", Label("CurrentLives"));
    }
}
