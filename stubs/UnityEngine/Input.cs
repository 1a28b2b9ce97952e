// Stand-in for the Unity engine: input that the host sets between frames.
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
    public enum KeyCode { Escape = 27, Space = 32, A = 97, D = 100, F9 = 290 }

    public static class Input
    {
        internal static readonly bool[] rawMouse = new bool[3];
        internal static readonly HashSet<KeyCode> rawKeys = new HashSet<KeyCode>();
        internal static Vector3 rawPosition;
        static readonly bool[] mouse = new bool[3], lastMouse = new bool[3];
        static HashSet<KeyCode> keys = new HashSet<KeyCode>(), lastKeys = new HashSet<KeyCode>();
        static Vector3 position, lastPosition;

        // A press is "Down" on exactly one frame and "Up" on one.
        internal static void BeginFrame()
        {
            for (int i = 0; i < 3; i++) { lastMouse[i] = mouse[i]; mouse[i] = rawMouse[i]; }
            lastKeys = keys;
            keys = new HashSet<KeyCode>(rawKeys);
            lastPosition = position;
            position = rawPosition;
        }

        public static bool simulateMouseWithTouches { get; set; }
        public static Vector3 mousePosition => position;

        public static bool GetMouseButton(int button) => mouse[button];
        public static bool GetMouseButtonDown(int button) => mouse[button] && !lastMouse[button];
        public static bool GetMouseButtonUp(int button) => !mouse[button] && lastMouse[button];

        public static bool GetKeyDown(KeyCode key) => keys.Contains(key) && !lastKeys.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !keys.Contains(key) && lastKeys.Contains(key);

        public static bool GetButtonDown(string buttonName) => buttonName == "Jump" && GetKeyDown(KeyCode.Space);

        // "Mouse X" is the pointer's move this frame, scaled as Unity's default axis.
        public static float GetAxis(string axisName) => axisName == "Mouse X" ? (position.x - lastPosition.x) * 0.1f : 0f;
    }
}
