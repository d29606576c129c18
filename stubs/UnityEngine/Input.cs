// Stand-in for UnityEngine's Input (Unity does not run here): keys, mouse and touches set by the host through EngineHost; a change counts as Down/Up during the next frame only.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        // The frame in which a key or button's last change is seen (the frame after the host set it).
        static readonly Dictionary<KeyCode, int> keyChangeFrame = new Dictionary<KeyCode, int>();
        static readonly bool[] buttons = new bool[7];
        static readonly int[] buttonChangeFrame = new int[7];
        static Vector3 mouse;
        static Touch[] currentTouches = new Touch[0];

        static Input()
        {
            EngineHost.Resetting += Reset;
        }

        public static bool multiTouchEnabled { get; set; } = true;
        public static bool simulateMouseWithTouches { get; set; } = true;

        internal static void SetKey(KeyCode key, bool held)
        {
            if (key >= KeyCode.Mouse0 && key <= KeyCode.Mouse6)
            {
                SetButton(key - KeyCode.Mouse0, held);
                return;
            }
            if (held ? keys.Add(key) : keys.Remove(key)) keyChangeFrame[key] = Time.frameCount + 1;
        }

        static void SetButton(int button, bool held)
        {
            if (buttons[button] == held) return;
            buttons[button] = held;
            buttonChangeFrame[button] = Time.frameCount + 1;
        }

        internal static void SetMouse(Vector3 screenPos, bool leftHeld)
        {
            mouse = screenPos;
            SetButton(0, leftHeld);
        }

        internal static void SetTouches(params Touch[] touches)
        {
            currentTouches = touches == null ? new Touch[0] : (Touch[])touches.Clone();
            if (simulateMouseWithTouches)
            {
                if (currentTouches.Length > 0) mouse = currentTouches[0].position;
                SetButton(0, currentTouches.Length > 0 && currentTouches[0].phase != TouchPhase.Ended && currentTouches[0].phase != TouchPhase.Canceled);
            }
        }

        internal static void Reset()
        {
            keys.Clear();
            keyChangeFrame.Clear();
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i] = false;
                buttonChangeFrame[i] = 0;
            }
            mouse = Vector3.zero;
            currentTouches = new Touch[0];
        }

        public static bool GetKey(KeyCode key)
        {
            if (key >= KeyCode.Mouse0 && key <= KeyCode.Mouse6) return GetMouseButton(key - KeyCode.Mouse0);
            return keys.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            if (key >= KeyCode.Mouse0 && key <= KeyCode.Mouse6) return GetMouseButtonDown(key - KeyCode.Mouse0);
            return keys.Contains(key) && ChangedThisFrame(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            if (key >= KeyCode.Mouse0 && key <= KeyCode.Mouse6) return GetMouseButtonUp(key - KeyCode.Mouse0);
            return !keys.Contains(key) && ChangedThisFrame(key);
        }

        static bool ChangedThisFrame(KeyCode key)
        {
            int frame;
            return keyChangeFrame.TryGetValue(key, out frame) && frame == Time.frameCount;
        }

        /// <summary>
        /// A button outside 0 to 6 throws IndexOutOfRangeException from the array here, where Unity
        /// throws an ArgumentException for an invalid mouse button index.
        /// </summary>
        public static bool GetMouseButton(int button) { return buttons[button]; }
        public static bool GetMouseButtonDown(int button) { return buttons[button] && buttonChangeFrame[button] == Time.frameCount; }
        public static bool GetMouseButtonUp(int button) { return !buttons[button] && buttonChangeFrame[button] == Time.frameCount; }

        public static Vector3 mousePosition { get { return mouse; } }
        public static bool anyKey { get { return keys.Count > 0 || buttons[0] || buttons[1] || buttons[2]; } }
        public static int touchCount { get { return currentTouches.Length; } }
        public static Touch[] touches { get { return (Touch[])currentTouches.Clone(); } }
        /// <summary>
        /// Always true here, unlike Unity, which reports whether the device running the game
        /// supports touch.
        /// </summary>
        public static bool touchSupported { get { return true; } }

        public static Touch GetTouch(int index) { return currentTouches[index]; }
    }
}
