// Stand-in for FingerGestures: the recogniser that turns the engine's touches (InputSim.Pointer) into gesture events.
using System;
using UnityEngine;

// One finger: down raises OnFingerDown; once it has moved more than DragThreshold pixels from
// where it went down, OnDrag raises Started, then Updated for every further move; on release
// OnDrag raises Ended (DeltaMove zero) if it was a drag; then OnFingerUp.
// Events are raised at once, from inside InputSim's Down / Move / Up.
// OnPinch needs two fingers down at once, which the engine's single pointer never gives.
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
                if (s_Down)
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
                MoveTo(position);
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
