// Stand-in for UnityEngine's Input (Unity is not available here): keys, axes, mouse, touches and
// acceleration as the driver feeds them. A pressed key is down for the coming frame and up the one
// after; touches stay until changed (Began/Moved become Stationary after a frame, Ended ones go).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        RightShift = 303, LeftShift = 304, Mouse0 = 323
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static HashSet<KeyCode> pending = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(),
            up = new HashSet<KeyCode>(), lastDown = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static bool mouseHeld, mouseWasHeld, mouseDown, mouseUp;
        static Touch[] touchList = new Touch[0];

        public static Vector3 acceleration { get; private set; }
        public static Vector3 mousePosition { get; private set; }
        public static Touch[] touches => (Touch[])touchList.Clone();
        public static bool anyKeyDown => down.Count > 0 || mouseDown;
        /// <summary>
        /// An axis that the driver never set reads as 0 here, whereas Unity throws an
        /// ArgumentException for an axis name that is not set up in the input settings.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool GetKeyUp(string name) => up.Contains(KeyByName(name));
        /// <summary>
        /// Only button 0 is modelled, so buttons 1 and 2 always read as not held, not pressed and
        /// not released, unlike Unity, which tracks the right and middle buttons too.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && mouseHeld;
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;

        // Unity's key names: "a", "1", "escape", "left shift", "up", ...
        static KeyCode KeyByName(string name)
        {
            string n = name.Replace(" ", "").ToLowerInvariant();
            if (n.Length == 1 && char.IsDigit(n[0])) n = "alpha" + n;
            if (n == "up" || n == "down" || n == "left" || n == "right") n += "arrow";
            if (n == "enter") n = "return";
            foreach (KeyCode k in Enum.GetValues(typeof(KeyCode)))
                if (k.ToString().ToLowerInvariant() == n) return k;
            throw new ArgumentException($"Input Key named: {name} is unknown");
        }

        // ---- driver hooks ----
        public static void PressKey(KeyCode key) => pending.Add(key);
        public static void SetAxis(string name, float value) => axes[name] = value;
        public static void SetAcceleration(Vector3 a) => acceleration = a;
        public static void SetTouches(params Touch[] t) => touchList = (Touch[])t.Clone();
        public static void SetMouse(Vector3 position, bool held) { mousePosition = position; mouseHeld = held; }

        internal static void BeginFrame()
        {
            up = lastDown;
            down = pending;
            pending = new HashSet<KeyCode>();
            mouseDown = mouseHeld && !mouseWasHeld;
            mouseUp = !mouseHeld && mouseWasHeld;
        }
        internal static void EndFrame()
        {
            lastDown = down;
            down = new HashSet<KeyCode>();
            up = new HashSet<KeyCode>();
            mouseWasHeld = mouseHeld;
            mouseDown = mouseUp = false;
            touchList = touchList.Where(t => t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled)
                .Select(t => { t.phase = TouchPhase.Stationary; return t; }).ToArray();
        }
        internal static void Clear()
        {
            pending.Clear(); down.Clear(); up.Clear(); lastDown.Clear(); axes.Clear();
            mouseHeld = mouseWasHeld = mouseDown = mouseUp = false;
            mousePosition = acceleration = Vector3.zero;
            touchList = new Touch[0];
        }
    }
}
