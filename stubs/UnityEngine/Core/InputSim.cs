// Stand-in for the Unity engine: Input, TouchPhase and KeyCode, driven by the host's touches and keys through InputSim.
using System;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Ended = 3,
        Canceled = 4,
    }

    // The host's pointers: the first finger, which is also mouse button 0, and a second finger that only
    // two-finger gestures hear; and a key that is down for one frame.
    public static class InputSim
    {
        internal static Vector2 s_Position;
        internal static KeyCode s_Key;
        internal static int s_KeyFrame = -1;

        public static event Action<TouchPhase, Vector2> Pointer;
        public static event Action<TouchPhase, Vector2> SecondPointer;

        public static void Down(Vector2 screen)
        {
            s_Position = screen;
            Raise(TouchPhase.Began, screen, Pointer);
        }

        public static void Move(Vector2 screen)
        {
            s_Position = screen;
            Raise(TouchPhase.Moved, screen, Pointer);
        }

        public static void Up(Vector2 screen)
        {
            s_Position = screen;
            Raise(TouchPhase.Ended, screen, Pointer);
        }

        public static void Second(TouchPhase phase, Vector2 screen)
        {
            Raise(phase, screen, SecondPointer);
        }

        // Input.GetKeyDown reports the key during the next frame.
        public static void PressKey(KeyCode key)
        {
            s_Key = key;
            s_KeyFrame = EngineLoop.FrameCount + 1;
        }

        static void Raise(TouchPhase phase, Vector2 screen, Action<TouchPhase, Vector2> handlers)
        {
            if (handlers == null)
                return;
            foreach (Delegate d in handlers.GetInvocationList())
            {
                try
                {
                    ((Action<TouchPhase, Vector2>)d)(phase, screen);
                }
                catch (Exception e)
                {
                    Messages.LogException(e);
                }
            }
        }

        internal static void Clear()
        {
            s_Position = Vector2.zero;
            s_KeyFrame = -1;
        }
    }

    public static class Input
    {
        public static Vector3 mousePosition
        {
            get { return new Vector3(InputSim.s_Position.x, InputSim.s_Position.y, 0f); }
        }

        public static bool GetKeyDown(KeyCode key) { return key == InputSim.s_Key && EngineLoop.FrameCount == InputSim.s_KeyFrame; }
    }

    public enum KeyCode
    {
        Escape = 27,
    }
}
