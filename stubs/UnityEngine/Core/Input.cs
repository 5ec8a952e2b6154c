// Stand-in for Unity's scripting API: Input, fed with the player's keyboard lines; the mouse moves
// only by the player's mouse command, and no gamepad is attached.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<KeyCode> s_held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_up = new HashSet<KeyCode>();
        static readonly List<KeyValuePair<KeyCode, bool>> s_pending = new List<KeyValuePair<KeyCode, bool>>();
        static readonly List<KeyCode> s_releaseNext = new List<KeyCode>();
        static string s_pendingText = "";
        static float s_pendingMouseX, s_pendingMouseY, s_mouseX, s_mouseY;

        /// <summary>The key goes down in the next frame and up in the one after.</summary>
        internal static void Press(KeyCode key) { s_pending.Add(new KeyValuePair<KeyCode, bool>(key, true)); s_releaseNext.Add(key); }
        internal static void Hold(KeyCode key) { s_pending.Add(new KeyValuePair<KeyCode, bool>(key, true)); }
        internal static void Release(KeyCode key) { s_pending.Add(new KeyValuePair<KeyCode, bool>(key, false)); }
        internal static void Type(string text) { s_pendingText += text; }
        /// <summary>The mouse moves by this much in the next frame.</summary>
        internal static void MoveMouse(float x, float y) { s_pendingMouseX += x; s_pendingMouseY += y; }

        internal static void BeginFrame()
        {
            s_down.Clear();
            s_up.Clear();
            foreach (var e in s_pending)
            {
                if (e.Value) { if (s_held.Add(e.Key)) s_down.Add(e.Key); }
                else if (s_held.Remove(e.Key)) s_up.Add(e.Key);
            }
            s_pending.Clear();
            inputString = s_pendingText;
            s_pendingText = "";
            s_mouseX = s_pendingMouseX;
            s_mouseY = s_pendingMouseY;
            s_pendingMouseX = s_pendingMouseY = 0f;
        }

        internal static void EndFrame()
        {
            foreach (var key in s_releaseNext) if (s_down.Contains(key)) Release(key);
            s_releaseNext.RemoveAll(k => s_down.Contains(k));
        }

        public static string inputString { get; private set; }
        public static bool anyKey { get { return s_held.Count > 0; } }
        public static bool anyKeyDown { get { return s_down.Count > 0; } }
        public static bool GetKey(KeyCode key) { return s_held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_up.Contains(key); }
        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
        public static Vector3 mousePosition { get { return Vector3.zero; } }
        public static bool mousePresent { get { return true; } }
        public static string[] GetJoystickNames() { return new string[0]; }

        /// <summary>
        /// Unity's default axes (raw, from the keys and the mouse's move this frame) and the project's gamepad
        /// axes (no gamepad is attached); any other name throws, as an axis missing from the Input Manager.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            switch (axisName)
            {
                case "Horizontal": return KeyAxis(KeyCode.LeftArrow, KeyCode.A, KeyCode.RightArrow, KeyCode.D);
                case "Vertical": return KeyAxis(KeyCode.DownArrow, KeyCode.S, KeyCode.UpArrow, KeyCode.W);
                case "Mouse X": return s_mouseX;
                case "Mouse Y": return s_mouseY;
                case "Mouse ScrollWheel": return 0f;
            }
            if (System.Text.RegularExpressions.Regex.IsMatch(axisName, @"^XBox360(Win|Mac)\d_(DPad[HV]|(Left|Right)Analog[HV]|(Left|Right)Trigger)$")) return 0f;
            throw new System.ArgumentException("Input Axis " + axisName + " is not setup.");
        }

        static float KeyAxis(KeyCode negative, KeyCode altNegative, KeyCode positive, KeyCode altPositive)
        {
            return (GetKey(positive) || GetKey(altPositive) ? 1f : 0f) - (GetKey(negative) || GetKey(altNegative) ? 1f : 0f);
        }
    }
}
