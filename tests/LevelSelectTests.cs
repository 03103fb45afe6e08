/*
 * Plays the level select menu through taps and checks what progress saved before the scene loads
 * makes it show: level numbers, locks and stars on the boxes, paging with the arrows, and which
 * levels start. Box finds a button of the visible page by its placement, and Shows reads whether a
 * named child texture of that box is enabled.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelSelectTests : GameTest {
    private static LevelButtonComponent Box(int placement) {
        // First throws if the visible page has no button with that placement.
        return GUIManager.Instance.activeSelectBox.GetComponentsInChildren<LevelButtonComponent>().First(b => b.ButtonPlacementIndex == placement);
    }

    private static bool Shows(int placement, string child) {
        return Box(placement).transform.FindChild(child).GetComponent<UITexture>().enabled;
    }

    [Fact]
    public void LevelSelectShowsNumbersLocksAndStarsFromProgressAndBackHidesItAfterADelay() {
        StartGame(() => {
            SaveManager.Instance.SaveLevel(0, true);
            SaveManager.Instance.SaveLevel(1, false);
        });
        Player.Click("LogoMenuPlay");
        Assert.Equal(MenuState.LevelSelect, Game.CurrentMenuState);
        Assert.True(Get("LevelSelectMenu").activeSelf);
        // Level 0 is saved with a star and level 1 without: box 3, the next level, is open, while
        // box 4 is locked and blank.
        Assert.Equal(new[] { "1", "2", "3", "" }, Enumerable.Range(1, 4).Select(i => Box(i).GetComponent<UILabel>().text));
        Assert.True(Shows(1, "GotStar"));
        Assert.False(Shows(2, "GotStar"));
        Assert.False(Shows(3, "Lock"));
        Assert.True(Shows(4, "Lock"));

        Player.Click("LevelSelectBack");
        Assert.Equal(MenuState.Logo, Game.CurrentMenuState);
        // The state returns to Logo at once, but the menu stays active until between 0.7 and 0.9 s
        // later.
        Player.Wait(0.7f);
        Assert.True(Get("LevelSelectMenu").activeSelf);
        Player.Wait(0.2f);
        Assert.False(Get("LevelSelectMenu").activeSelf);
    }

    [Fact]
    public void TheArrowsPageToTheLastPageWhichOffersOnlyItsFirstBoxAndBack() {
        // Twenty levels are saved, so the second page's first box, level 21, is open.
        StartGame(() => {
            for(var i = 0; i < 20; i++)
                SaveManager.Instance.SaveLevel(i, i == 19);
        });
        Player.Click("LogoMenuPlay");
        Assert.False(Get("LevelSelectLeftArrow").activeSelf);
        var balls = GUIManager.Instance.MenuBallsOn;
        Assert.True(balls[0].activeSelf);

        Player.Click("LevelSelectRightArrow");
        Player.Wait(0.5f);
        Assert.Equal(1, GUIManager.Instance.MenuFace);
        Assert.Equal(0, GUIManager.Instance.activeSelectBox.transform.localPosition.x, 1);
        Assert.False(Get("LevelSelectRightArrow").activeSelf);
        Assert.True(Get("LevelSelectLeftArrow").activeSelf);
        Assert.False(balls[0].activeSelf);
        Assert.True(balls[1].activeSelf);
        // The last page offers one box: 21 with its collider on, the next blank with its collider
        // off.
        Assert.Equal("21", Box(1).GetComponent<UILabel>().text);
        Assert.True(Box(1).collider.enabled);
        Assert.Equal("", Box(2).GetComponent<UILabel>().text);
        Assert.False(Box(2).collider.enabled);

        Assert.True(Player.Click("LevelSelectLeftArrow"));
        Player.Wait(0.5f);
        Assert.Equal(0, GUIManager.Instance.MenuFace);
        Assert.True(Get("LevelSelectRightArrow").activeSelf);
        Assert.False(Get("LevelSelectLeftArrow").activeSelf);
        // Back on the first page, box 1 starts level index 0, so CurrentLevel counts from zero.
        Assert.True(Player.Level(1));
        Assert.Equal(0, Game.CurrentLevel);
        Assert.Equal(GameState.Playing, Game.CurrentGameState);
    }

    [Fact]
    public void OnTheLastPageALockedFirstBoxCannotBeTapped() {
        StartGame();
        Player.Click("LogoMenuPlay");
        Player.Click("LevelSelectRightArrow");
        Assert.True(Shows(1, "Lock"));
        // Without progress the last page's box is locked, so the tap fails and the game stays in
        // the main menu.
        Assert.False(Player.Level(1));
        Assert.Equal(GameState.MainMenu, Game.CurrentGameState);
    }

    [Fact]
    public void AnOpenLevelLoadsWithTheIngameGui() {
        StartGame(() => SaveManager.Instance.SaveLevel(0, true));
        PlayLevel(1);
        Assert.Equal(GameState.Playing, Game.CurrentGameState);
        Assert.Equal(0, Game.CurrentLevel);
        Assert.NotNull(GameObject.Find("Level 1(Clone)"));
        Assert.False(Get("LevelSelectMenu").activeInHierarchy);
        Assert.True(Get("Ingame").activeSelf);
        Assert.True(Get("SteeringArrowLeft").activeSelf);
        Assert.Equal("1", Label("LevelNum"));
        Assert.True(Get("LevelGotStar").activeSelf);
        Assert.False(Game.CadoObject.GetComponent<Rigidbody>().isKinematic);
        Assert.Equal("GameCamera", GUIManager.Instance.CurrenctCamera.name);
        Assert.Equal(1, Get("GameCamera").camera.depth);
        Assert.Equal(0, Get("MainMenuCamera").camera.depth);
    }

    [Fact]
    public void ALockedLevelIsRefused() {
        StartGame();
        // PlayLevel asserts the tap on box 2 lands, yet with no progress no level loads.
        PlayLevel(2);
        Assert.Equal(GameState.MainMenu, Game.CurrentGameState);
        Assert.Null(GameObject.Find("Level 2(Clone)"));
    }

    [Fact]
    public void TheLastLevelLoadsWithoutTheProgressCheck() {
        StartGame();
        Player.Click("LogoMenuPlay");
        Player.Click("LevelSelectRightArrow");
        // SendMessage calls OnClick directly, passing by the tap, and the last level, index 20,
        // loads even though it shows a lock.
        Box(1).SendMessage("OnClick", null);
        Assert.Equal(20, Game.CurrentLevel);
        Assert.Equal(GameState.Playing, Game.CurrentGameState);
    }
}
