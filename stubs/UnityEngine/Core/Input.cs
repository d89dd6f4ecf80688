// Stands in for the Unity engine: Input, read from the state the frame runner sets for each frame
// (EngineLoop.SetKey, SetMouseButton ...). A "Down" or "Up" holds only in the first frame after
// the change. Mouse buttons are the keys Mouse0, Mouse1 ...
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        RightShift = 303,
        LeftShift = 304,
        RightControl = 305,
        LeftControl = 306,
        RightAlt = 307,
        LeftAlt = 308,
        Mouse0 = 323,
        Mouse1 = 324,
        Mouse2 = 325
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> s_WasHeld = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> s_NextHeld = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
        internal static Vector3 s_Mouse;
        internal static Vector3 s_LastMouse;
        internal static Vector3 s_NextMouse;
        internal static float s_Wheel;
        internal static float s_NextWheel;
        internal static string s_String = string.Empty;
        internal static string s_NextString = string.Empty;

        // Takes the state set for this frame; the wheel and the typed text last one frame.
        internal static void BeginFrame()
        {
            s_WasHeld.Clear();
            s_WasHeld.UnionWith(s_Held);
            s_Held.Clear();
            s_Held.UnionWith(s_NextHeld);
            s_LastMouse = s_Mouse;
            s_Mouse = s_NextMouse;
            s_Wheel = s_NextWheel;
            s_NextWheel = 0f;
            s_String = s_NextString;
            s_NextString = string.Empty;
        }

        internal static void Clear()
        {
            s_Held.Clear();
            s_WasHeld.Clear();
            s_NextHeld.Clear();
            s_Axes.Clear();
            s_Mouse = s_LastMouse = s_NextMouse = Vector3.zero;
            s_Wheel = s_NextWheel = 0f;
            s_String = s_NextString = string.Empty;
        }

        // Pixels from the bottom-left corner of the window, z = 0.
        public static Vector3 mousePosition
        {
            get { return s_Mouse; }
        }

        public static Vector2 mouseScrollDelta
        {
            get { return new Vector2(0f, s_Wheel); }
        }

        public static string inputString
        {
            get { return s_String; }
        }

        public static bool anyKey
        {
            get { return s_Held.Count > 0; }
        }

        public static bool anyKeyDown
        {
            get { return !s_WasHeld.IsSupersetOf(s_Held); }
        }

        public static bool GetKey(KeyCode key)
        {
            return s_Held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return s_Held.Contains(key) && !s_WasHeld.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return !s_Held.Contains(key) && s_WasHeld.Contains(key);
        }

        public static bool GetMouseButton(int button)
        {
            return GetKey(KeyCode.Mouse0 + button);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return GetKeyDown(KeyCode.Mouse0 + button);
        }

        public static bool GetMouseButtonUp(int button)
        {
            return GetKeyUp(KeyCode.Mouse0 + button);
        }

        // A value set with EngineLoop.SetAxis; else "Mouse ScrollWheel" is the wheel and
        // "Mouse X"/"Mouse Y" the mouse movement of this frame (a tenth of the pixels, as Unity).
        public static float GetAxis(string axisName)
        {
            float value;
            if (s_Axes.TryGetValue(axisName, out value))
            {
                return value;
            }
            switch (axisName)
            {
                case "Mouse ScrollWheel":
                    return s_Wheel * 0.1f;
                case "Mouse X":
                    return (s_Mouse.x - s_LastMouse.x) * 0.1f;
                case "Mouse Y":
                    return (s_Mouse.y - s_LastMouse.y) * 0.1f;
                default:
                    return 0f;
            }
        }
    }
}
