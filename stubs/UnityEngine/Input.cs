// Stand-in for Unity's engine: Input. Keys, buttons and the mouse are what Host sets for a frame; there are no touches.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // Unity's key codes (same numbers) for the keys the game and the player use.
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48,
        Alpha1 = 49,
        Alpha2 = 50,
        Alpha3 = 51,
        Alpha4 = 52,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        LeftControl = 306,
        Menu = 319,
        Mouse0 = 323,
        Mouse1 = 324,
        Mouse2 = 325,
        JoystickButton0 = 330,
        JoystickButton1 = 331,
        JoystickButton2 = 332,
        JoystickButton3 = 333
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    public static class Input
    {
        // Unity's default input settings for the buttons the game reads.
        static readonly Dictionary<string, KeyCode[]> buttons = new Dictionary<string, KeyCode[]>
        {
            { "Fire1", new[] { KeyCode.LeftControl, KeyCode.Mouse0, KeyCode.JoystickButton0 } },
        };

        internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();  // for the next frame only
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();     // until released
        static HashSet<KeyCode> down = new HashSet<KeyCode>();
        static HashSet<KeyCode> current = new HashSet<KeyCode>();
        static HashSet<KeyCode> up = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetKey(KeyCode key) { return current.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }

        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

        public static bool GetButton(string buttonName) { return Array.Exists(Button(buttonName), GetKey); }
        public static bool GetButtonDown(string buttonName) { return Array.Exists(Button(buttonName), GetKeyDown); }
        public static bool GetButtonUp(string buttonName) { return Array.Exists(Button(buttonName), GetKeyUp); }

        static KeyCode[] Button(string buttonName)
        {
            KeyCode[] keys;
            if (!buttons.TryGetValue(buttonName, out keys))
                throw new ArgumentException("Input Button " + buttonName + " is not setup.");
            return keys;
        }

        public static int touchCount { get { return 0; } }

        public static Touch GetTouch(int index)
        {
            throw new ArgumentException("Index out of bounds.");
        }

        // Start of a frame: keys pressed for it or held are down; the ones down last frame and not now are up.
        internal static void NewFrame()
        {
            HashSet<KeyCode> now = new HashSet<KeyCode>(held);
            now.UnionWith(pressed);
            pressed.Clear();
            down = new HashSet<KeyCode>(now);
            down.ExceptWith(current);
            up = new HashSet<KeyCode>(current);
            up.ExceptWith(now);
            current = now;
        }

        internal static void Reset()
        {
            pressed.Clear();
            held.Clear();
            down.Clear();
            current.Clear();
            up.Clear();
            mousePosition = Vector3.zero;
        }
    }
}
