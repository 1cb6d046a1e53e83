// A plain stand-in for the Unity engine, written for this game: input fed by the engine loop's commands, and the clock.
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace UnityEngine {
    /// <summary>
    /// KeyCode lists only Space and LeftShift, where Unity has every key; Time.deltaTime is fixed
    /// at 0.02 s and Screen reports a fixed 60 Hz, where Unity gives measured values.
    /// </summary>
    public enum KeyCode { Space, LeftShift }

    public enum CursorLockMode { None, Locked }

    public static class Input {
        static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>(), pressed = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static Vector3 mousePosition { get; internal set; }

        public static bool GetKey(string name) => held.Contains(name);
        public static bool GetKeyDown(string name) => down.Contains(name);
        public static bool GetKeyUp(string name) => up.Contains(name);
        public static bool GetKey(KeyCode key) => GetKey(Name(key));
        public static bool GetMouseButton(int button) => GetKey("mouse " + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown("mouse " + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp("mouse " + button);
        /// <summary>
        /// An unknown axis reads 0 here, while Unity throws for an axis that is not set up.
        /// </summary>
        public static float GetAxisRaw(string axis) => axes.TryGetValue(axis, out float v) ? v : 0;

        public static void ResetInputAxes() {
            foreach (var set in new[] { held, down, up, pressed }) set.Clear();
            axes.Clear();
        }

        static string Name(KeyCode key) => Regex.Replace(key.ToString(), "(?<=.)([A-Z])", " $1").ToLowerInvariant();

        internal static void Hold(string key, bool once) {
            held.Add(key);
            down.Add(key);
            if (once) pressed.Add(key);
        }

        internal static void Release(string key) {
            held.Remove(key);
            up.Add(key);
        }

        internal static void SetAxis(string axis, float value) => axes[axis] = value;

        internal static void EndFrame() {
            down.Clear();
            up.Clear();
            axes.Clear();
            foreach (string key in pressed) Release(key);
            pressed.Clear();
        }
    }

    public static class Time {
        public static float deltaTime => 0.02f;
        public static float time => Engine.frameCount * deltaTime;
    }

    public struct Resolution {
        public int refreshRate;
    }

    public static class Screen {
        public static Resolution currentResolution => new Resolution { refreshRate = 60 };
    }

    public static class Cursor {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }
}
