// Stand-in for the Unity engine: Input, Touch and KeyCode, driven by the host's touches through InputSim.
using System;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4,
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 rawPosition { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    // The host's single pointer: one finger that is also mouse button 0.
    public static class InputSim
    {
        internal static Vector2 s_Position;
        internal static Vector2 s_FrameStartPosition;
        static Vector2 s_LastFramePosition;
        internal static bool s_Held;
        internal static int s_DownFrame = -1;
        internal static int s_UpFrame = -1;
        internal static int s_MoveFrame = -1;

        public static event Action<TouchPhase, Vector2> Pointer;

        public static void Down(Vector2 screen)
        {
            s_Position = screen;
            s_Held = true;
            s_DownFrame = InputFrame();
            Raise(TouchPhase.Began, screen);
        }

        public static void Move(Vector2 screen)
        {
            s_Position = screen;
            s_MoveFrame = InputFrame();
            Raise(TouchPhase.Moved, screen);
        }

        public static void Up(Vector2 screen)
        {
            s_Position = screen;
            s_Held = false;
            s_UpFrame = InputFrame();
            Raise(TouchPhase.Ended, screen);
        }

        // Input given between frames belongs to the next frame.
        static int InputFrame()
        {
            return EngineLoop.s_InStep ? EngineLoop.s_FrameCount : EngineLoop.s_FrameCount + 1;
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

        internal static void BeginFrame()
        {
            s_FrameStartPosition = s_LastFramePosition;
            s_LastFramePosition = s_Position;
        }

        internal static void Clear()
        {
            s_Position = Vector2.zero;
            s_FrameStartPosition = Vector2.zero;
            s_LastFramePosition = Vector2.zero;
            s_Held = false;
            s_DownFrame = -1;
            s_UpFrame = -1;
            s_MoveFrame = -1;
        }
    }

    public static class Input
    {
        public static bool multiTouchEnabled { get; set; }
        public static bool touchSupported { get { return true; } }
        public static bool mousePresent { get { return false; } }

        public static Vector3 mousePosition
        {
            get { return new Vector3(InputSim.s_Position.x, InputSim.s_Position.y, 0f); }
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && InputSim.s_Held;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && InputSim.s_DownFrame == Time.frameCount;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && InputSim.s_UpFrame == Time.frameCount;
        }

        public static bool anyKey { get { return InputSim.s_Held; } }
        public static bool anyKeyDown { get { return InputSim.s_DownFrame == Time.frameCount; } }

        public static int touchCount
        {
            get { return InputSim.s_Held || InputSim.s_UpFrame == Time.frameCount ? 1 : 0; }
        }

        public static Touch GetTouch(int index)
        {
            if (index != 0 || touchCount == 0)
                throw new ArgumentException("Index out of bounds.");
            int frame = Time.frameCount;
            Touch t = new Touch();
            t.fingerId = 0;
            t.position = InputSim.s_Position;
            t.rawPosition = InputSim.s_Position;
            t.deltaPosition = InputSim.s_DownFrame == frame ? Vector2.zero : InputSim.s_Position - InputSim.s_FrameStartPosition;
            t.deltaTime = Time.unscaledDeltaTime;
            t.tapCount = 1;
            if (InputSim.s_UpFrame == frame && !InputSim.s_Held)
                t.phase = TouchPhase.Ended;
            else if (InputSim.s_DownFrame == frame)
                t.phase = TouchPhase.Began;
            else if (InputSim.s_MoveFrame == frame)
                t.phase = TouchPhase.Moved;
            else
                t.phase = TouchPhase.Stationary;
            return t;
        }

        public static Touch[] touches
        {
            get { return touchCount == 0 ? new Touch[0] : new Touch[] { GetTouch(0) }; }
        }

        public static bool GetKey(KeyCode key) { return false; }
        public static bool GetKeyDown(KeyCode key) { return false; }
        public static bool GetKeyUp(KeyCode key) { return false; }
        public static bool GetKey(string name) { return false; }
        public static bool GetKeyDown(string name) { return false; }
        public static bool GetKeyUp(string name) { return false; }
        public static float GetAxis(string axisName) { return 0f; }
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52,
        Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
        N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
        Delete = 127,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        Home = 278,
        Menu = 319,
        Mouse0 = 323,
        Mouse1 = 324,
        Mouse2 = 325,
    }
}
