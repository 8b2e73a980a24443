// Stand-in for FingerGestures: the recogniser that turns the engine's touches (InputSim.Pointer) into gesture events.
using System;
using UnityEngine;

// One finger: down raises OnFingerDown; once it has moved more than DragThreshold pixels from
// where it went down, OnDrag raises Started, then Updated for every further move; on release
// OnDrag raises Ended (DeltaMove zero) if it was a drag; then OnFingerUp.
// A second finger (InputSim.Second) down with the first makes a pinch and no drag: once the gap between
// them has changed by more than DragThreshold pixels, OnPinch raises Started, then Updated for every
// further change, and Ended when either finger lifts.
// Events are raised at once, from inside InputSim's Down / Move / Up / Second.
public static class FingerGestures
{
    public const float DragThreshold = 5f;

    private static Action<FingerDownEvent> s_OnFingerDown;
    private static Action<FingerUpEvent> s_OnFingerUp;
    private static Action<DragGesture> s_OnDrag;
    private static Action<PinchGesture> s_OnPinch;

    private static bool s_Down;
    private static bool s_Dragging;
    private static Vector2 s_StartPosition;
    private static Vector2 s_LastPosition;
    private static bool s_SecondDown;
    private static bool s_Pinching;
    private static Vector2 s_SecondPosition;
    private static float s_Gap;

    public static event Action<FingerDownEvent> OnFingerDown
    {
        add { Hook(); s_OnFingerDown += value; }
        remove { s_OnFingerDown -= value; }
    }

    public static event Action<FingerUpEvent> OnFingerUp
    {
        add { Hook(); s_OnFingerUp += value; }
        remove { s_OnFingerUp -= value; }
    }

    public static event Action<DragGesture> OnDrag
    {
        add { Hook(); s_OnDrag += value; }
        remove { s_OnDrag -= value; }
    }

    public static event Action<PinchGesture> OnPinch
    {
        add { Hook(); s_OnPinch += value; }
        remove { s_OnPinch -= value; }
    }

    // Unsubscribing first keeps exactly one subscription.
    private static void Hook()
    {
        InputSim.Pointer -= OnPointer;
        InputSim.Pointer += OnPointer;
        InputSim.SecondPointer -= OnSecondPointer;
        InputSim.SecondPointer += OnSecondPointer;
    }

    private static void OnPointer(TouchPhase phase, Vector2 position)
    {
        switch (phase)
        {
            case TouchPhase.Began:
                s_Down = true;
                s_Dragging = false;
                s_StartPosition = position;
                s_LastPosition = position;
                if (s_OnFingerDown != null)
                {
                    s_OnFingerDown(new FingerDownEvent());
                }
                break;
            case TouchPhase.Moved:
                if (s_SecondDown)
                {
                    Pinch();
                }
                else if (s_Down)
                {
                    MoveTo(position);
                }
                break;
            case TouchPhase.Ended:
                if (!s_Down)
                {
                    break;
                }
                // A release away from the last point moves the finger there first.
                if (!s_SecondDown)
                {
                    MoveTo(position);
                }
                EndPinch();
                s_Down = false;
                if (s_Dragging)
                {
                    s_Dragging = false;
                    RaiseDrag(ContinuousGesturePhase.Ended, Vector2.zero);
                }
                if (s_OnFingerUp != null)
                {
                    s_OnFingerUp(new FingerUpEvent());
                }
                break;
        }
    }

    private static void OnSecondPointer(TouchPhase phase, Vector2 position)
    {
        s_SecondPosition = position;
        switch (phase)
        {
            case TouchPhase.Began:
                s_SecondDown = true;
                s_Gap = Gap();
                break;
            case TouchPhase.Moved:
                Pinch();
                break;
            case TouchPhase.Ended:
                s_SecondDown = false;
                EndPinch();
                break;
        }
    }

    // The first finger is the mouse position.
    private static float Gap()
    {
        return (s_SecondPosition - (Vector2)Input.mousePosition).magnitude;
    }

    // Delta is the change of the gap since the last event; zero on Started.
    private static void Pinch()
    {
        if (!s_Down)
        {
            return;
        }
        float gap = Gap();
        if (!s_Pinching)
        {
            if (Mathf.Abs(gap - s_Gap) <= DragThreshold)
            {
                return;
            }
            s_Pinching = true;
            RaisePinch(ContinuousGesturePhase.Started, 0f);
        }
        else if (gap != s_Gap)
        {
            RaisePinch(ContinuousGesturePhase.Updated, gap - s_Gap);
        }
        s_Gap = gap;
    }

    private static void EndPinch()
    {
        if (s_Pinching)
        {
            s_Pinching = false;
            RaisePinch(ContinuousGesturePhase.Ended, 0f);
        }
    }

    private static void RaisePinch(ContinuousGesturePhase phase, float delta)
    {
        if (s_OnPinch != null)
        {
            s_OnPinch(new PinchGesture
            {
                Phase = phase,
                Delta = delta
            });
        }
    }

    private static void MoveTo(Vector2 position)
    {
        if (!s_Dragging)
        {
            if ((position - s_StartPosition).magnitude <= DragThreshold)
            {
                return;
            }
            s_Dragging = true;
            RaiseDrag(ContinuousGesturePhase.Started, position - s_StartPosition);
        }
        else if (position != s_LastPosition)
        {
            RaiseDrag(ContinuousGesturePhase.Updated, position - s_LastPosition);
        }
        s_LastPosition = position;
    }

    private static void RaiseDrag(ContinuousGesturePhase phase, Vector2 delta)
    {
        if (s_OnDrag != null)
        {
            s_OnDrag(new DragGesture
            {
                Phase = phase,
                DeltaMove = delta
            });
        }
    }
}
