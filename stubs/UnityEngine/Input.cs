// Stand-in for the Unity engine's Input, Touch, TouchPhase and Screen: plain, only what the game calls. There is
// no input device and no display: the host feeds touches and mouse state through the public setters below, and the
// screen size is a plain settable value (1280x720 by default).
namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static Touch[] current = new Touch[0];
        static readonly bool[] held = new bool[3];
        static readonly int[] downFrame = { -1, -1, -1 }, upFrame = { -1, -1, -1 };

        public static int touchCount { get { return current.Length; } }
        public static Touch[] touches { get { return (Touch[])current.Clone(); } }
        public static Touch GetTouch(int index) { return current[index]; }

        public static Vector3 mousePosition { get; set; }

        public static bool GetMouseButton(int button) { return held[button]; }
        public static bool GetMouseButtonDown(int button) { return downFrame[button] == Time.frameCount; }
        public static bool GetMouseButtonUp(int button) { return upFrame[button] == Time.frameCount; }

        // Host side: the touches on the screen for the current frame (none when called without arguments).
        public static void SetTouches(params Touch[] touches) { current = touches == null ? new Touch[0] : (Touch[])touches.Clone(); }

        // Host side: a press or release of a mouse button between frames; Down/Up report it during the next frame.
        public static void SetMouseButton(int button, bool pressed)
        {
            if (pressed && !held[button])
            {
                downFrame[button] = Time.frameCount + 1;
            }
            else if (!pressed && held[button])
            {
                upFrame[button] = Time.frameCount + 1;
            }
            held[button] = pressed;
        }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
    }
}
