/*
 * Checks what scene components of the Game scene leave behind as time passes: glyph objects and
 * meshes of a mesh text, sprite and sheet frames chosen from elapsed time, and positions and
 * rotations set by tweens, a spinner, a gear and a resolution change. Tests that change static
 * Screen or Application values put them back before asserting.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ComponentTests : GameTest {
    /// <summary>
    /// The text's own MeshFilter comes first and is skipped; as the asserts below show, that own
    /// mesh draws one character itself.
    /// </summary>
    private static GameObject[] Glyphs(GameObject text) {
        return text.GetComponentsInChildren<MeshFilter>().Skip(1).Select(m => m.gameObject).ToArray();
    }

    private static float[] GlyphOffsets(GameObject text) {
        return Glyphs(text).Select(g => g.transform.position.x - text.transform.position.x).ToArray();
    }

    [Fact]
    public void MeshTextSpacesGlyphsByWidthAndReusesPooledCharacters() {
        StartGame();
        var title = Get("GUIText_Title");
        var made = Glyphs(title);
        Assert.Equal(7, made.Length);

        GUIManager.Instance.UpdateGuiText("Title", "AI B");
        var offsets = GlyphOffsets(title);
        Assert.Equal(2, offsets.Length);
        Assert.Equal(0.7f * 0.85f, offsets[0], 3);
        Assert.Equal(1.8f * 0.85f, offsets[1], 3);
        Assert.Equal("glyph A", title.GetComponent<MeshFilter>().mesh.name);
        // The superset comes first: each glyph now shown is one of the 7 made before, so the
        // shorter text created no new object.
        Assert.Subset(made.ToHashSet(), Glyphs(title).ToHashSet());

        // Right alignment anchors the last character on the own mesh: B sits there and A one 0.85
        // step to its left.
        title.GetComponent<MyGUIText>().Alignment = TextAlignment.Right;
        GUIManager.Instance.UpdateGuiText("Title", "AB");
        Assert.Equal(-0.85f, GlyphOffsets(title).Single(), 3);
        Assert.Equal("glyph B", title.GetComponent<MeshFilter>().mesh.name);
        Assert.Contains(Glyphs(title).Single(), made);

        // A trailing space leaves the own mesh null while A takes a pooled child.
        GUIManager.Instance.UpdateGuiText("Title", "A ");
        Assert.Null(title.GetComponent<MeshFilter>().mesh);
        Assert.Equal("glyph A", Glyphs(title).Single().GetComponent<MeshFilter>().mesh.name);
    }

    [Fact]
    public void AnUnknownGuiTextIsReported() {
        StartGame();
        GUIManager.Instance.UpdateGuiText("Missing", "X");
        Assert.Equal(1, Count("GUI text Missing could not be found"));
    }

    private static ANimationSprite Heart(out UI2DSprite sprite) {
        var heart = Get("CadoHearthAnim");
        sprite = heart.GetComponent<UI2DSprite>();
        var animation = heart.GetComponent<ANimationSprite>();
        // At two frames a second each frame lasts 0.5 s; Restart times them from now.
        animation.FramesPerSecond = 2;
        animation.Restart();
        return animation;
    }

    [Fact]
    public void SpriteAnimationTakesItsFrameFromTimeLoopsAndSetsAFrame() {
        StartGame();
        var animation = Heart(out var sprite);
        // 0.55 s gives frame 1; at 1.05 s index 2 is expected to wrap to frame 0.
        Player.Wait(0.55f);
        Assert.Same(animation.Sprites[1], sprite.nextSprite);
        Player.Wait(0.5f);
        Assert.Same(animation.Sprites[0], sprite.nextSprite);

        animation.IsActivated = false;
        // SetFrame works while deactivated, and 3 wraps to the same frame as 1.
        animation.SetFrame(3);
        Assert.Same(animation.Sprites[1], sprite.nextSprite);
    }

    [Fact]
    public void RunOnceSpriteAnimationHidesItsObjectAndRestartShowsTheFirstFrame() {
        StartGame();
        var animation = Heart(out var sprite);
        animation.RunOnce = true;
        animation.DeactivateGameObject = true;
        // 1.05 s is past the wrap point, so the single run has ended.
        Player.Wait(1.05f);
        Assert.False(animation.IsActivated);
        Assert.False(animation.gameObject.activeSelf);

        animation.gameObject.SetActive(true);
        Player.Wait(0.6f);
        // Restart shows frame 0 at once, whatever time has passed.
        animation.Restart();
        Assert.True(animation.IsActivated);
        Assert.Same(animation.Sprites[0], sprite.nextSprite);
    }

    [Fact]
    public void ARandomPauseHoldsAListedFrame() {
        StartGame();
        var animation = Heart(out var sprite);
        animation.RandomTime = true;
        // Equal MinTime and MaxTime fix the pause at 1 s, so the frames seen are repeatable.
        animation.MinTime = animation.MaxTime = 1;
        Player.Wait(1.45f);
        Assert.Same(animation.Sprites[1], sprite.nextSprite);
        Player.Wait(0.6f);
        Assert.Same(animation.Sprites[0], sprite.nextSprite);
    }

    [Fact]
    public void SheetAnimationStepsTheTextureOffsetRowByRow() {
        StartGame();
        PlayLevel(1);
        var key = Get("Key").GetComponent<AnimationScript>();
        key.RunOnce = false;
        key.Restart();
        Player.Wait(0.65f);
        // Compared through ToString rather than float equality; a 0.25 × 0.5 scale makes one cell
        // of a sheet 4 wide and 2 high.
        Assert.Equal(new Vector2(0.25f, 0).ToString(), key.renderer.material.GetTextureOffset("_MainTex").ToString());
        Assert.Equal(new Vector2(0.25f, 0.5f).ToString(), key.renderer.material.GetTextureScale("_MainTex").ToString());
        key.SetFrame(2);
        Assert.Equal(new Vector2(0.5f, 0.5f).ToString(), key.renderer.material.GetTextureOffset("_MainTex").ToString());
    }

    [Fact]
    public void CurveTweenCompensatesTheTopParentsScale() {
        StartGame();
        Get("UI Root").transform.localScale = new Vector3(2, 2, 2);
        var logo = new GameObject("Bob");
        // Kept inactive until its curves are set, so the tween starts with them in place.
        logo.SetActive(false);
        logo.transform.parent = Get("LogoMenu").transform;
        logo.transform.localPosition = new Vector3(0, 250, 0);
        var bob = logo.AddComponent<AnimationCurvePositionTween>();
        bob.CurvePosX = bob.CurvePosZ = new AnimationCurve();
        bob.CurvePosY = new AnimationCurve(new Keyframe(0, 0, 0, 0), new Keyframe(1, 10, 0, 0), new Keyframe(2, 0, 0, 0));
        logo.SetActive(true);
        Assert.Equal(2, bob.Duration);
        Player.Wait(1);
        // Flat keys 0, 10 and 0 at 0, 1 and 2 s: at 1 s the curve gives 10, halved by the root's
        // scale of 2.
        Assert.Equal(250 + 5, logo.transform.localPosition.y, 1);
    }

    [Fact]
    public void TweenToTargetSnapsToItsEnd() {
        StartGame();
        var pause = Get("MenuStar");
        pause.transform.localPosition = Vector3.zero;
        var tween = pause.AddComponent<TweenToTarget>();
        tween.Target = new Vector3(100, 0, 0);
        tween.Duration = 1;
        Player.Wait(0.5f);
        Assert.Equal(50, pause.transform.localPosition.x, 1);
        tween.SnapToEnd();
        Assert.Equal(100, pause.transform.localPosition.x);
        // After SnapToEnd the tween no longer moves the object, so this reset survives another 0.1
        // s.
        pause.transform.localPosition = Vector3.zero;
        Player.Wait(0.1f);
        Assert.Equal(0, pause.transform.localPosition.x);
    }

    [Fact]
    public void MenuTweenMovesFromWhereItIsAfterTheDelayAndDisableDestroysIt() {
        StartGame();
        var menu = Get("LogoMenu");
        menu.AddComponent<TweenPosition>().enabled = false;
        var tween = menu.AddComponent<MenuTween>();
        tween.TweenTo(new Vector3(0, 100, 0), 0.5f);
        Player.Wait(0.4f);
        Assert.Equal(Vector3.zero, menu.transform.localPosition);
        Player.Wait(1.2f);
        Assert.Equal(new Vector3(0, 100, 0), menu.transform.localPosition);

        tween.DisableObject();
        Player.Wait(Player.Frame);
        // GameObject.Find skips inactive objects too, so null shows the menu is gone or at least
        // inactive a frame later.
        Assert.Null(GameObject.Find("LogoMenu"));
    }

    [Fact]
    public void SceneComponentsTurnMoveAndPrint() {
        StartGame();
        var spinner = Get("Spinner").GetComponent<RotatingComponent>();
        Player.Wait(1);
        Assert.Equal(355, spinner.transform.rotation.eulerAngles.z, 0);
        spinner.RotateTarget = spinner.transform.position + new Vector3(10, 0, 0);
        Player.Wait(1);
        // Now the spinner swings about a point 10 units away: the expected y lies 10 × sin 5° ≈
        // 0.87 below 300, and the distance stays 10.
        Assert.Equal(300 - 10 * (float) System.Math.Sin(5 * Mathf.Deg2Rad), spinner.transform.position.y, 2);
        Assert.Equal(10, (spinner.transform.position - spinner.RotateTarget).magnitude, 2);

        var gear = Get("Gear").GetComponent<GearRotation>();
        var angle = gear.transform.rotation.eulerAngles.y;
        gear.isControlled = true;
        Player.Wait(1);
        Assert.Equal(angle, gear.transform.rotation.eulerAngles.y, 2);

        Player.Key(KeyCode.A);
        Assert.Equal(1000, Get("MenuReferencePoint").transform.localPosition.x);

        // GUI.Label prints the screen size only while the platform is the editor: none before, one
        // after a frame there.
        Assert.Equal(0, Count("label: 607x910"));
        Application.platform = RuntimePlatform.WindowsEditor;
        Player.Wait(Player.Frame);
        Application.platform = RuntimePlatform.WindowsPlayer;
        Assert.Equal(1, Count("label: 607x910"));
    }

    [Fact]
    public void ApplyResolutionMovesAndScalesTheScaleableObjects() {
        StartGame();
        Get("LogoMenuTweenPoint").transform.localPosition = new Vector3(0, 0, -50);
        // Static and shared, so the finally puts 607 back even if ApplyResolution throws.
        Screen.width = 1214;
        try {
            GUIManager.Instance.ApplyResolution();
        } finally {
            Screen.width = 607;
        }
        var scaleable = Get("Scaleable").transform;
        Assert.Equal(new Vector3(100, 400, 0), scaleable.localPosition);
        Assert.Equal(Vector3.one, scaleable.localScale);
        Assert.Equal(new Vector3(0, 0, -50), Get("NGUICamera").transform.localPosition);
    }
}
