// Part of the Unity stand-in: Input, read from the state the host sets (there is no device), and KeyCode.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Serves key, button, axis and mouse state from static collections that the host fills.
    /// EndFrame must run after each frame so that the Down sets and the keys marked for release
    /// last one frame only.
    /// </summary>
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Clear = 12,
        Return = 13,
        Pause = 19,
        Escape = 27,
        Space = 32,
        Alpha0 = 48,
        Alpha1 = 49,
        Alpha2 = 50,
        Alpha3 = 51,
        Alpha4 = 52,
        Alpha5 = 53,
        Alpha6 = 54,
        Alpha7 = 55,
        Alpha8 = 56,
        Alpha9 = 57,
        A = 97,
        B = 98,
        C = 99,
        D = 100,
        E = 101,
        F = 102,
        G = 103,
        H = 104,
        I = 105,
        J = 106,
        K = 107,
        L = 108,
        M = 109,
        N = 110,
        O = 111,
        P = 112,
        Q = 113,
        R = 114,
        S = 115,
        T = 116,
        U = 117,
        V = 118,
        W = 119,
        X = 120,
        Y = 121,
        Z = 122,
        Delete = 127,
        Keypad0 = 256,
        Keypad1 = 257,
        Keypad2 = 258,
        Keypad3 = 259,
        Keypad4 = 260,
        Keypad5 = 261,
        Keypad6 = 262,
        Keypad7 = 263,
        Keypad8 = 264,
        Keypad9 = 265,
        KeypadEnter = 271,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        Insert = 277,
        Home = 278,
        End = 279,
        PageUp = 280,
        PageDown = 281,
        F1 = 282,
        F2 = 283,
        F3 = 284,
        F4 = 285,
        F5 = 286,
        F6 = 287,
        F7 = 288,
        F8 = 289,
        F9 = 290,
        F10 = 291,
        F11 = 292,
        F12 = 293,
        RightShift = 303,
        LeftShift = 304,
        RightControl = 305,
        LeftControl = 306,
        RightAlt = 307,
        LeftAlt = 308,
        Mouse0 = 323,
        Mouse1 = 324,
        Mouse2 = 325,
        Mouse3 = 326,
        Mouse4 = 327,
        Mouse5 = 328,
        Mouse6 = 329
    }

    public sealed class Input
    {
        internal static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
        internal static readonly HashSet<string> s_Buttons = new HashSet<string>();
        internal static readonly HashSet<string> s_ButtonsDown = new HashSet<string>();
        internal static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> s_KeysReleaseAfterFrame = new HashSet<KeyCode>();
        internal static readonly bool[] s_Mouse = new bool[3];
        internal static readonly bool[] s_MouseDown = new bool[3];
        internal static Vector3 s_MousePosition;

        /// <summary>
        /// An axis the host never set reads 0 in this stub, unlike Unity, which throws for an axis
        /// not set up in the project; GetAxisRaw returns this same value with no smoothing.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            float v;
            return s_Axes.TryGetValue(axisName, out v) ? v : 0f;
        }

        public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }
        public static bool GetButton(string buttonName) { return s_Buttons.Contains(buttonName); }
        public static bool GetButtonDown(string buttonName) { return s_ButtonsDown.Contains(buttonName); }
        public static bool GetKey(KeyCode key) { return s_Keys.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_KeysDown.Contains(key); }
        /// <summary>
        /// An index outside 0 to 2 gives false in this stub, unlike Unity, which throws for an
        /// invalid mouse button index.
        /// </summary>
        public static bool GetMouseButton(int button) { return button >= 0 && button < 3 && s_Mouse[button]; }
        public static bool GetMouseButtonDown(int button) { return button >= 0 && button < 3 && s_MouseDown[button]; }
        public static Vector3 mousePosition { get { return s_MousePosition; } }

        // Called after each frame: presses last one frame.
        internal static void EndFrame()
        {
            s_ButtonsDown.Clear();
            s_KeysDown.Clear();
            foreach (KeyCode k in s_KeysReleaseAfterFrame) s_Keys.Remove(k);
            s_KeysReleaseAfterFrame.Clear();
            for (int i = 0; i < 3; i++) s_MouseDown[i] = false;
        }

        internal static void Reset()
        {
            s_Axes.Clear();
            s_Buttons.Clear();
            s_Keys.Clear();
            s_KeysReleaseAfterFrame.Clear();
            for (int i = 0; i < 3; i++) s_Mouse[i] = false;
            s_MousePosition = Vector3.zero;
            EndFrame();
        }
    }
}
