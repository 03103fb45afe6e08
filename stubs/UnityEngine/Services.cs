// Stand-in for the Unity engine: the static services (Time, Screen, Input set by the host,
// Application, Debug, GUI, PlayerPrefs kept in memory, Social answering true).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
    public static class Time {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Screen {
        /// <summary>
        /// Plain fields with fixed values here, whereas Unity's Screen.width and Screen.height are
        /// read-only properties giving the actual screen size.
        /// </summary>
        public static int width = 607;
        public static int height = 910;
    }

    public enum KeyCode {
        A
    }

    /// <summary>The host sets what happens in the next frame; it is cleared after that frame.</summary>
    public static class Input {
        private static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        private static bool mouseDown;
        private static bool mouseUp;

        public static Vector3 mousePosition { get; set; }

        public static void SetKeyUp(KeyCode key) { keysUp.Add(key); }

        public static void SetMouseButton(bool down, bool up) {
            mouseDown = down;
            mouseUp = up;
        }

        public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }
        /// <summary>
        /// Input comes only from what the host set for the current frame, and the mouse calls
        /// answer for button 0 alone, whereas Unity reads the devices for every button.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }

        internal static void EndFrame() {
            keysUp.Clear();
            mouseDown = mouseUp = false;
        }
    }

    public enum RuntimePlatform {
        WindowsPlayer,
        WindowsEditor,
        OSXEditor
    }

    public static class Application {
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.WindowsPlayer;

        /// <summary>The scene changes at the end of the current frame.</summary>
        public static void LoadLevel(string name) {
            Engine.RequestScene(name);
        }

        public static void OpenURL(string url) {
            Console.WriteLine("open url: " + url);
        }

        public static void Quit() {
            Engine.QuitRequested = true;
        }
    }

    public static class Debug {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void Log(object message, Object context) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("error: " + message); }
    }

    public enum TextAnchor {
        LowerRight
    }

    public enum TextAlignment {
        Left,
        Right
    }

    public class GUIStyle {
        public TextAnchor alignment;
    }

    public static class GUI {
        public static void Label(Rect position, string text) {
            Console.WriteLine("label: " + text);
        }
    }

    public static class PlayerPrefs {
        /// <summary>
        /// Values live only in this dictionary unless the host calls Save, unlike Unity's
        /// PlayerPrefs, which keeps them on the device between runs.
        /// </summary>
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return values.TryGetValue(key, out var v) && v is int ? (int) v : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static string GetString(string key, string defaultValue) { return values.TryGetValue(key, out var v) && v is string ? (string) v : defaultValue; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static void DeleteAll() { values.Clear(); }

        /// <summary>For the host: one "key\ttype\tvalue" line a value.</summary>
        public static void Load(string path) {
            values.Clear();
            if(!File.Exists(path))
                return;
            foreach(var parts in File.ReadAllLines(path).Select(line => line.Split('\t')).Where(p => p.Length == 3))
                values[parts[0]] = parts[1] == "int" ? (object) int.Parse(parts[2]) : parts[2];
        }

        public static void Save(string path) {
            File.WriteAllLines(path, values.Select(v => v.Key + "\t" + (v.Value is int ? "int" : "string") + "\t" + v.Value));
        }
    }

    /// <summary>The achievement service's plain stand-in: it prints the report and answers true.</summary>
    public static class Social {
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) {
            Console.WriteLine("achievement: " + achievementID + " " + progress);
            callback(true);
        }
    }
}
