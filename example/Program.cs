// The start: plays the engine's part. It loads the "Splash" scene, then reads one command a line
// from standard input, plays it as frames, taps and touches, and prints the game's state.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>What a player does, as the engine would deliver it.</summary>
public static class Player {
    /// <summary>
    /// Fixed step of one sixtieth of a second that every simulated frame advances by, so all
    /// timings here are counted in whole frames.
    /// </summary>
    public const float Frame = 1 / 60f;

    public static void Wait(float seconds) {
        // The frame count is seconds / Frame, rounded to the nearest whole number (midpoints go to
        // the even one): wait 0.5 runs 30 frames, while wait 0.005 gives 0.3, which rounds to 0,
        // so no frame runs.
        for(var i = 0; i < Math.Round(seconds / Frame); i++)
            Engine.RunFrame(Frame);
    }

    /// <summary>A tap on an active object: OnClick, unless its collider is off.</summary>
    public static bool Click(string name) {
        return Tap(GameObject.Find(name));
    }

    /// <summary>A tap on box N (1 to 20) of the level-select page on screen.</summary>
    public static bool Level(int placement) {
        // Picks the box under the active select box whose ButtonPlacementIndex equals the number;
        // placement 21 or 0 matches none, so box is null and Tap reports false.
        var box = GUIManager.Instance.activeSelectBox.GetComponentsInChildren<LevelButtonComponent>()
            .FirstOrDefault(b => b.ButtonPlacementIndex == placement);
        return Tap(box ? box.gameObject : null);
    }

    private static bool Tap(GameObject target) {
        // A missing target, or one whose collider exists but is disabled, is not tapped and sends
        // nothing; an object with no collider at all is still tapped.
        if(!target || (target.collider && !target.collider.enabled))
            return false;
        // One frame runs after the message so the tap's effects are in place before Program prints
        // the state.
        target.SendMessage("OnClick", null);
        Engine.RunFrame(Frame);
        return true;
    }

    /// <summary>Presses a steering arrow for that long, then releases it.</summary>
    public static bool Hold(string arrow, float seconds) {
        var target = GameObject.Find(arrow);
        if(!target)
            return false;
        // Down and Up go to the object found by name, with the hold length run as frames in
        // between: hold SteeringArrowLeft 1 gives 60 frames held plus one after release.
        target.SendMessage("Down", null);
        Wait(seconds);
        target.SendMessage("Up", null);
        Engine.RunFrame(Frame);
        return true;
    }

    /// <summary>The Cado touches the object: both get OnTriggerEnter.</summary>
    public static bool Touch(string name) {
        var cado = GameObject.Find("Cado");
        var other = GameObject.Find(name);
        if(!cado || !other)
            return false;
        // Each side gets the other's collider, as a physics contact would; Cado's handler runs the
        // other object's ITriggerBehavior.
        cado.SendMessage("OnTriggerEnter", other.collider);
        other.SendMessage("OnTriggerEnter", cado.collider);
        Engine.RunFrame(Frame);
        return true;
    }

    public static void Key(KeyCode key) {
        // Only a key release is set, for one frame.
        Input.SetKeyUp(key);
        Engine.RunFrame(Frame);
    }

    /// <summary>Presses the mouse at a screen point for one frame and releases it the next.</summary>
    public static void Mouse(float x, float y) {
        Input.mousePosition = new Vector3(x, y, 0);
        Input.SetMouseButton(true, false);
        Engine.RunFrame(Frame);
        Input.SetMouseButton(false, true);
        Engine.RunFrame(Frame);
    }
}

public static class Program {
    public static void Main(string[] args) {
        // The first argument names the progress file. It is loaded before any scene is built, so
        // the saved values are already there when the game scene reads its progress.
        var prefsFile = args.Length > 0 ? args[0] : "playerprefs.txt";
        PlayerPrefs.Load(prefsFile);
        // Scenes must be registered before LoadScene can build one by name.
        Scenes.Register();
        Engine.LoadScene("Splash");
        Console.WriteLine("Splash screen. Commands: wait S, click NAME, level N, hold NAME S, touch NAME, key A, mouse X Y, show NAME, quit");
        string line;
        // The loop ends when the engine asks to quit, when input runs out (ReadLine gives null) or
        // on a line that trims to quit. QuitRequested is tested before reading, so a quit caused
        // by one command stops the loop before the next read.
        while(!Engine.QuitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit") {
            // At most two pieces, the command word and the rest of the line: "hold
            // SteeringArrowLeft 2" gives "hold" and "SteeringArrowLeft 2".
            var words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            // Blank lines are neither echoed nor followed by a state line.
            if(words.Length == 0)
                continue;
            Console.WriteLine("> " + line.Trim());
            try {
                Run(words[0], words.Length > 1 ? words[1] : "");
            } catch(Exception e) when(e is FormatException || e is ArgumentException || e is IndexOutOfRangeException) {
                Console.WriteLine("cannot do that: " + e.Message);
            }
            PrintState();
        }
        // Progress is saved only when the loop ends normally.
        PlayerPrefs.Save(prefsFile);
        Console.WriteLine("Saved progress to " + prefsFile);
    }

    private static float Number(string text) {
        // The invariant culture makes "0.5" parse the same under any system locale.
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    private static void Run(string command, string argument) {
        // Only hold and mouse use the separate words: "2 3" gives parts "2" and "3".
        var parts = argument.Split(' ');
        var done = true;
        switch(command) {
            case "wait":
                Player.Wait(Number(argument));
                break;
            case "click":
                done = Player.Click(argument);
                break;
            case "level":
                // While the splash is shown there is no GUIManager, so the && stops before Level
                // and the command reports nothing to tap. The cast truncates: "level 3.7" taps box
                // 3.
                done = GUIManager.Instance && Player.Level((int) Number(argument));
                break;
            case "hold":
                done = Player.Hold(parts[0], Number(parts[1]));
                break;
            case "touch":
                done = Player.Touch(argument);
                break;
            case "key":
                // The name must match a KeyCode member exactly, including case.
                Player.Key((KeyCode) Enum.Parse(typeof(KeyCode), argument));
                break;
            case "mouse":
                Player.Mouse(Number(parts[0]), Number(parts[1]));
                break;
            case "show":
                Show(argument);
                break;
            default:
                Console.WriteLine("unknown command: " + command);
                break;
        }
        // done starts true, so this message can only follow click, level, hold or touch.
        if(!done)
            Console.WriteLine("nothing to tap or touch there: " + argument);
    }

    private static void Show(string name) {
        // Falls back to Engine.FindAny when GameObject.Find gives null.
        var obj = GameObject.Find(name) ?? Engine.FindAny(name);
        if(!obj) {
            Console.WriteLine("no object " + name);
            return;
        }
        // The label part is printed only when the object has a UILabel.
        var label = obj.GetComponent<UILabel>();
        Console.WriteLine(name + ": active " + obj.activeInHierarchy + ", position " + obj.transform.position
                          + ", rotation " + obj.transform.rotation + ", scale " + obj.transform.localScale
                          + (label ? ", label \"" + label.text + "\"" : ""));
    }

    private static void PrintState() {
        var game = GameManager.Instance;
        // Before the game scene has built its GameManager, the state line is just [splash].
        if(!game) {
            Console.WriteLine("[splash]");
            return;
        }
        // CurrentLevel is zero-based and shown one higher: index 0 prints level 1.
        Console.WriteLine("[state " + game.CurrentGameState + ", menu " + game.CurrentMenuState + ", level " + (game.CurrentLevel + 1)
                          + ", lives " + Label("CurrentLives") + ", timer " + Label("LabelTimer") + "]");
    }

    private static string Label(string name) {
        var obj = Engine.FindAny(name);
        // Prints "-" when no object of that name is found; otherwise the label text in quotes.
        return obj ? "\"" + obj.GetComponent<UILabel>().text + "\"" : "-";
    }
}
