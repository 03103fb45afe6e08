// The start: builds, in code, the two scenes that Unity would load from scene files. Only the
// objects that the scripts look up by name or tag, with the components and inspector values that
// they read; the art is blank placeholders.
using System.Linq;
using UnityEngine;

public static class Scenes {
    /// <summary>
    /// Number of level prefabs built, numbered 1 to 21.
    /// </summary>
    public const int LevelCount = 21;

    /// <summary>
    /// Program calls this before LoadScene; each builder runs when its scene name is loaded.
    /// </summary>
    public static void Register() {
        Engine.RegisterScene("Splash", BuildSplash);
        Engine.RegisterScene("Game", BuildGame);
    }

    private static void BuildSplash() {
        // The splash camera carries the MainCamera tag.
        Make("Main Camera", null, new Vector3(0, 0, -10), "MainCamera").AddComponent<Camera>();
        Make("SplashScreen", null, Vector3.zero).AddComponent<SplashScreen>();
    }

    /// <summary>
    /// Parent is set before localPosition, so the position is relative to the parent, or to the
    /// world when parent is null. The tag is changed only when one is given.
    /// </summary>
    private static GameObject Make(string name, Transform parent, Vector3 localPosition, string tag = null) {
        var obj = new GameObject(name);
        obj.transform.parent = parent;
        obj.transform.localPosition = localPosition;
        if(tag != null)
            obj.tag = tag;
        return obj;
    }

    /// <summary>
    /// Every button shows its own name as label text and gets a BoxCollider, which is enabled, so
    /// Player.Tap accepts it.
    /// </summary>
    private static GameObject Button(string name, Transform parent, Vector3 localPosition, string tag = null) {
        var obj = Make(name, parent, localPosition, tag);
        obj.AddComponent<UILabel>().text = name;
        obj.AddComponent<BoxCollider>();
        obj.AddComponent<UIButton>();
        return obj;
    }

    /// <summary>
    /// Creates an empty asset that has only a name; T needs a parameterless constructor.
    /// </summary>
    private static T Named<T>(string name) where T : Object, new() {
        var asset = new T();
        asset.name = name;
        return asset;
    }

    private static void BuildGame() {
        var gameManager = Make("GameManager", null, Vector3.zero).AddComponent<GameManager>();
        var gui = Make("GUIManager", null, Vector3.zero).AddComponent<GUIManager>();
        var lifeManager = Make("LifeManager", null, Vector3.zero).AddComponent<LifeManager>();
        Make("InputManager", null, Vector3.zero).AddComponent<InputManager>();
        var audio = Make("AudioManager", null, Vector3.zero).AddComponent<AudioManager>();
        // Music and sound get separate sources on the same object, so each can be muted on its
        // own.
        audio.MusicSource = audio.gameObject.AddComponent<AudioSource>();
        audio.SoundSource = audio.gameObject.AddComponent<AudioSource>();

        // The game camera takes the MainCamera tag; the menu camera at x 100 has depth 1, so it
        // renders after the game camera and draws over it.
        var gameCamera = Make("GameCamera", null, new Vector3(0, 0, -10), "MainCamera").AddComponent<Camera>();
        gameCamera.orthographicSize = 10;
        var menuCamera = Make("MainMenuCamera", null, new Vector3(100, 0, -10)).AddComponent<Camera>();
        menuCamera.depth = 1;

        // GameManager records this position, (0, 2, 0), in Awake and puts the Cado back there on
        // every LoadLevel.
        var cado = Make("Cado", null, new Vector3(0, 2, 0));
        var cadoScript = cado.AddComponent<Cado>();
        // The Rigidbody is what FreezeCado and UnFreezeCado switch to kinematic and back.
        cado.AddComponent<Rigidbody>();
        cado.AddComponent<BoxCollider>();
        cadoScript.PickupStarSound = Named<AudioClip>("star pick-up");
        cadoScript.OpenLockSound = Named<AudioClip>("lock open");

        BuildUI(gui, lifeManager);

        // PauseBtn and RetryBtn are bare tagged colliders, 2 by 1 by 1, with no label or UIButton.
        Make("PauseBtn", null, new Vector3(0, 9, -5), "GUIBtn").AddComponent<BoxCollider>().size = new Vector3(2, 1, 1);
        Make("RetryBtn", null, new Vector3(-3, 9, -5), "GUIBtn").AddComponent<BoxCollider>().size = new Vector3(2, 1, 1);
        gui.TestDistance = 100;
        gui.MenuSounds = new[] { Named<AudioClip>("swoosh click"), Named<AudioClip>("click"), Named<AudioClip>("swoosh") };

        gameManager.silverStarTexture = Named<Texture2D>("silver star");
        gameManager.goldStarTexture = Named<Texture2D>("gold star");
        // Range(1, 21) builds Level 1 to Level 21, so LevelPrefabs[0] is Level 1, matching
        // GameManager's zero-based CurrentLevel.
        gameManager.LevelPrefabs = Enumerable.Range(1, LevelCount).Select(BuildLevel).ToArray();
    }

    /// <summary>Each level: a key, its door, a star, a gravity switch, a portal and the wrong-way trigger.</summary>
    private static GameObject BuildLevel(int number) {
        var level = Make("Level " + number, null, Vector3.zero);
        // Six children in this fixed order; the order sets their positions and which ones get the
        // animation.
        var parts = new[] { "Key", "Door", "Star", "GravityShift", "Portal", "AchievementTrigger" };
        for(var i = 0; i < parts.Length; i++) {
            // x = -5 + 2i places Key at -5, Door at -3, Star at -1, GravityShift at 1, Portal at 3
            // and AchievementTrigger at 5, all at y -3. Only the Door is tagged.
            var part = Make(parts[i], level.transform, new Vector3(-5 + 2 * i, -3, 0), parts[i] == "Door" ? "Door" : null);
            part.AddComponent<BoxCollider>();
            // Only indices 0 to 2, the Key, Door and Star, get a Renderer and an AnimationScript,
            // on a 4 by 2 tile sheet at 8 frames a second, run once, not yet activated.
            if(i < 3) {
                part.AddComponent<Renderer>();
                var animation = part.AddComponent<AnimationScript>();
                animation.UvAnimationTileX = 4;
                animation.UvAnimationTileY = 2;
                animation.FramesPerSecond = 8;
                animation.RunOnce = true;
                animation.IsActivated = false;
                animation.DeactivateGameObject = true;
            }
        }
        // Scripts are added after the loop by finding each child by name. The Door gets no script
        // beyond its animation and tag.
        level.transform.FindChild("Key").gameObject.AddComponent<Key>();
        level.transform.FindChild("Star").gameObject.AddComponent<Star>();
        level.transform.FindChild("GravityShift").gameObject.AddComponent<GravityShift>();
        level.transform.FindChild("Portal").gameObject.AddComponent<PortalBehavior>();
        level.transform.FindChild("AchievementTrigger").gameObject.AddComponent<AchievementTrigger>();
        // GameManager.LoadLevel makes each new level by instantiating one of these objects.
        Engine.Prefab(level);
        return level;
    }

    private static void BuildUI(GUIManager gui, LifeManager lifeManager) {
        // Every menu, panel and label built below hangs under this root.
        var root = Make("UI Root", null, Vector3.zero).transform;
        var nguiCamera = Make("NGUICamera", root, Vector3.zero);
        // The NGUI camera sits on the layer named UI.
        nguiCamera.layer = LayerMask.NameToLayer("UI");
        nguiCamera.AddComponent<Camera>();
        nguiCamera.AddComponent<UICamera>();
        Make("LogoMenuTweenPoint", root, new Vector3(0, 0, 0));
        Make("MenuStar", root, new Vector3(0, 300, 0));

        var logo = Make("LogoMenu", root, Vector3.zero).transform;
        // The y position is read before each button is added, so it steps by child count: Twitter
        // 0, Facebook -100, Play -200, Options -300, Exit -400.
        foreach(var name in new[] { "LogoMenuTwitter", "LogoMenuFacebook", "LogoMenuPlay", "LogoMenuOptions", "LogoMenuExit" })
            Button(name, logo, new Vector3(0, -100 * logo.childCount, 0));
        // Doodle and Scaleable carry only a tag and a position.
        Make("Doodle", logo, new Vector3(-200, 200, 0), "Doodle");
        Make("Scaleable", logo, new Vector3(100, 200, 0), "GUIScaleable");
        BuildDecorations(gui, logo);

        // Each menu is placed at its own offset (options y 1000, credits y 2000, level select x
        // 1000).
        var options = Make("OptionsMenu", root, new Vector3(0, 1000, 0)).transform;
        Button("OptionsBack", options, new Vector3(-200, -300, 0));
        Button("OptionsCredits", options, new Vector3(0, -200, 0));
        // Music and sound buttons share the AudioButton tag.
        Button("OptionsMusic", options, new Vector3(-100, 0, 0), "AudioButton");
        Button("OptionsSound", options, new Vector3(100, 0, 0), "AudioButton");

        var credits = Make("CreditsMenu", root, new Vector3(0, 2000, 0)).transform;
        Button("CreditsBack", credits, new Vector3(-200, -300, 0));

        BuildLevelSelect(root);
        BuildIngame(root);
        Make("MainMenuBackground", root, Vector3.zero);

        var lifeGUI = Make("LifeGUI", root, Vector3.zero, "LifeGUI").transform;
        // As a Button, CurrentLives carries the UILabel that Program reads for the lives in each
        // state line.
        Button("CurrentLives", lifeGUI, new Vector3(-250, 400, 0));
        Button("PlusCado", lifeGUI, new Vector3(-200, 400, 0));
        // The timer label is a child of LifeTimer; Program reads its text for the timer in each
        // state line.
        gui.LifeTimer = Make("LifeTimer", lifeGUI, new Vector3(-100, 400, 0));
        Make("LabelTimer", gui.LifeTimer.transform, Vector3.zero).AddComponent<UILabel>();
        var heart = Make("CadoHearthAnim", lifeGUI, new Vector3(-280, 400, 0));
        heart.AddComponent<UI2DSprite>();
        heart.AddComponent<ANimationSprite>().Sprites = new[] { Named<Sprite>("heart 1"), Named<Sprite>("heart 2") };
        // The unlimited-lives sprite starts inactive.
        lifeManager.unLimitedSprite = Make("UnlimitedSprite", lifeGUI, new Vector3(-250, 400, 0));
        lifeManager.unLimitedSprite.SetActive(false);

        gui.ShopMenuGroup = Make("LifeShop", root, Vector3.zero);
        Button("CanceLButtonLifeshopMenu", gui.ShopMenuGroup.transform, new Vector3(0, -300, 0));

        // The free-Cado icon is built at the root, not under the UI, with an Amount label, and
        // handed to the GUIManager as a prefab.
        var icon = Make("FreeCadoIcon", null, Vector3.zero);
        icon.AddComponent<UI2DSprite>();
        Make("Amount", icon.transform, Vector3.zero).AddComponent<UILabel>();
        Engine.Prefab(icon);
        gui.FreeCadoIconPrefab = icon;
    }

    /// <summary>Three pages of 20 boxes that the level select recycles, its arrows and page balls.</summary>
    private static void BuildLevelSelect(Transform root) {
        var levelSelect = Make("LevelSelectMenu", root, new Vector3(1000, 0, 0)).transform;
        Button("LevelSelectBack", levelSelect, new Vector3(-200, -400, 0));
        // Only the left arrow sets isLeftArrow; the right one keeps the default false.
        Button("LevelSelectLeftArrow", levelSelect, new Vector3(-250, 0, 0)).AddComponent<LevelSelectArrows>().isLeftArrow = true;
        Button("LevelSelectRightArrow", levelSelect, new Vector3(250, 0, 0)).AddComponent<LevelSelectArrows>();
        // Two page balls, each an Off and an On object at the same spot, x 0 and x 50, y -275.
        for(var page = 0; page < 2; page++) {
            Make("MenuBallOff " + page, levelSelect, new Vector3(50 * page, -275, 0), "MenuBallOff");
            Make("MenuBallOn " + page, levelSelect, new Vector3(50 * page, -275, 0), "MenuBallOn");
        }
        // Three identical panels of 20 boxes, each with a 0.3 s TweenPosition that starts
        // disabled.
        for(var panel = 0; panel < 3; panel++) {
            var boxes = Make("LevelSelectBoxPanel " + panel, levelSelect, Vector3.zero, "LevelSelectBoxPanel");
            var tween = boxes.AddComponent<TweenPosition>();
            tween.duration = 0.3f;
            tween.enabled = false;
            for(var placement = 1; placement <= 20; placement++) {
                // Boxes form 5 rows of 4: column (p - 1) % 4, row (p - 1) / 4, x = column * 100 -
                // 150, y = 200 - row * 100. Box 1 is at (-150, 200), box 6 at (-50, 100) and box
                // 20 at (150, -200).
                var box = Make("LevelBox " + placement, boxes.transform, new Vector3(((placement - 1) % 4) * 100 - 150, 200 - ((placement - 1) / 4) * 100, 0), "LevelSelectBox");
                // Placement runs 1 to 20 and is what Player.Level matches.
                box.AddComponent<LevelButtonComponent>().ButtonPlacementIndex = placement;
                Make("Lock", box.transform, Vector3.zero).AddComponent<UITexture>();
                Make("GotStar", box.transform, Vector3.zero).AddComponent<UITexture>();
            }
        }
    }

    private static void BuildIngame(Transform root) {
        var ingame = Make("Ingame", root, Vector3.zero).transform;
        // Pause and ResumeInGame share one position.
        Button("Pause", ingame, new Vector3(250, 400, 0));
        Button("ResumeInGame", ingame, new Vector3(250, 400, 0));
        Make("LevelNum", ingame, new Vector3(0, 400, 0)).AddComponent<UILabel>();
        Make("LevelGotStar", ingame, new Vector3(50, 400, 0));

        // The panel's position is set before its TweenToTarget wakes, so the tween starts from (0,
        // 0, 0) and reaches (700, 0, 0) after 0.35 s, 21 frames of 1/60 s.
        var pause = Make("PausePanel", ingame, Vector3.zero, "IngameScreen");
        var pauseTween = pause.AddComponent<TweenToTarget>();
        pauseTween.Target = new Vector3(700, 0, 0);
        pauseTween.Duration = 0.35f;
        Button("Resume", pause.transform, new Vector3(0, 100, 0));
        Button("MainMenuPause", pause.transform, new Vector3(0, -100, 0));

        // The win panel shares the IngameScreen tag with the pause panel.
        var win = Make("WinScreenPanel", ingame, Vector3.zero, "IngameScreen").transform;
        Button("Retry", win, new Vector3(-150, -200, 0));
        Button("Next", win, new Vector3(150, -200, 0));
        Button("MainMenuWin", win, new Vector3(0, -300, 0));
        Make("WinScreenGotStar", win, new Vector3(0, 100, 0));
        Make("GUI_WinScreen", win, Vector3.zero).AddComponent<Animation>().AddClip("LevelWinEntrance", 0.5f);

        // The arrows sit under the root, not under Ingame. Player.Hold finds them by these names.
        var left = Make("SteeringArrowLeft", root, new Vector3(-200, -400, 0));
        var right = Make("SteeringArrowRight", root, new Vector3(200, -400, 0));
        foreach(var arrow in new[] { left, right }) {
            arrow.AddComponent<UI2DSprite>();
            var steering = arrow.AddComponent<SteeringArrowScript>();
            steering.MaxSize = 1.5f;
            steering.StandardSize = 1;
            // isLeft is true only for the left arrow, compared by reference.
            steering.isLeft = arrow == left;
            // Each arrow's collider sits on a child named Collider, not on the arrow itself.
            Make("Collider", arrow.transform, Vector3.zero).AddComponent<BoxCollider>();
        }
    }

    /// <summary>One of each scene component that nothing finds by name.</summary>
    private static void BuildDecorations(GUIManager gui, Transform logo) {
        // The character object is made a prefab before the glyph list is built.
        gui.characterObject = Make("Character", null, Vector3.zero);
        gui.characterObject.AddComponent<MeshFilter>();
        Engine.Prefab(gui.characterObject);
        // 26 glyphs, A to Z, each a three-vertex mesh one unit wide, except I, which is 0.4 wide.
        gui.characters = "ABCDEFGHIJKLMNOPQRSTUVWXYZ".Select(c => new MeshCharacter {
            character = c.ToString(),
            mesh = new Mesh { name = "glyph " + c, vertices = new[] { Vector3.zero, new Vector3(c == 'I' ? 0.4f : 1, 0, 0), new Vector3(0, 1, 0) } }
        }).ToArray();
        Make("CharacterContainer", null, Vector3.zero);

        var title = Make("GUIText_Title", logo, new Vector3(0, 350, 0));
        title.AddComponent<MeshFilter>();
        // The title text is set directly on its MyGUIText.
        title.AddComponent<MyGUIText>().Text = "CADO MAZE";

        var gear = Make("Gear", logo, new Vector3(-250, 300, 0));
        gear.AddComponent<GearRotation>().speed = 45;
        var spinner = Make("Spinner", logo, new Vector3(250, 300, 0)).AddComponent<RotatingComponent>();
        // The spinner turns about the z axis.
        spinner.RotateAxis = Vector3.forward;
        Make("MenuReferencePoint", logo, Vector3.zero).AddComponent<MenuReferencePoint>();
        var bob = Make("LogoBob", logo, new Vector3(0, 250, 0)).AddComponent<AnimationCurvePositionTween>();
        // X stays 0 over 2 s, Y goes 0 to 10 at 1 s and back to 0 at 2 s, and Z has a single key
        // at 0.
        bob.CurvePosX = new AnimationCurve(new Keyframe(0, 0, 0, 0), new Keyframe(2, 0, 0, 0));
        bob.CurvePosY = new AnimationCurve(new Keyframe(0, 0, 0, 0), new Keyframe(1, 10, 0, 0), new Keyframe(2, 0, 0, 0));
        bob.CurvePosZ = new AnimationCurve(new Keyframe(0, 0, 0, 0));
        Make("PlaybackWindowSizer", null, Vector3.zero).AddComponent<PlaybackWindowSizer>();
    }
}
