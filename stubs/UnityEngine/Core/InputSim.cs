// Stand-in for the Unity engine: Input, TouchPhase and KeyCode, driven by the host's touches through InputSim.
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

    // The host's single pointer: one finger that is also mouse button 0.
    public static class InputSim
    {
        internal static Vector2 s_Position;

        public static event Action<TouchPhase, Vector2> Pointer;

        public static void Down(Vector2 screen)
        {
            s_Position = screen;
            Raise(TouchPhase.Began, screen);
        }

        public static void Move(Vector2 screen)
        {
            s_Position = screen;
            Raise(TouchPhase.Moved, screen);
        }

        public static void Up(Vector2 screen)
        {
            s_Position = screen;
            Raise(TouchPhase.Ended, screen);
        }

        static void Raise(TouchPhase phase, Vector2 screen)
        {
            if (Pointer == null)
                return;
            foreach (Delegate d in Pointer.GetInvocationList())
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
        }
    }

    public static class Input
    {
        public static Vector3 mousePosition
        {
            get { return new Vector3(InputSim.s_Position.x, InputSim.s_Position.y, 0f); }
        }

        public static bool GetKeyDown(KeyCode key) { return false; }
    }

    public enum KeyCode
    {
        Escape = 27,
    }
}
