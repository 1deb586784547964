// Stand-in for Unity's Input and Touch: the start sets the mouse and axes between frames;
// a button counts as "down"/"up" in the first frame after it changed. Axis values last one frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        private static readonly bool[] buttons = new bool[3];
        private static readonly bool[] previous = new bool[3];
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        private static Touch[] _touches = new Touch[0];

        public static void SetMousePosition(Vector3 position) { mousePosition = position; }
        public static void SetMouseButton(int button, bool down) { buttons[button] = down; }
        public static void SetAxis(string name, float value) { axes[name] = value; }

        public static Vector3 mousePosition { get; private set; }
        public static bool GetMouseButton(int button) { return buttons[button]; }
        public static bool GetMouseButtonDown(int button) { return buttons[button] && !previous[button]; }
        public static bool GetMouseButtonUp(int button) { return !buttons[button] && previous[button]; }
        public static float GetAxis(string name) { return axes.TryGetValue(name, out var v) ? v : 0f; }

        /// <summary>
        /// No touches are ever stored in this stub, so touchCount is always 0, unlike Unity, which
        /// counts the current touches.
        /// </summary>
        public static int touchCount { get { return _touches.Length; } }
        public static Touch GetTouch(int index) { return _touches[index]; }

        internal static void EndFrame()
        {
            buttons.CopyTo(previous, 0);
            axes.Clear();
        }
    }
}
