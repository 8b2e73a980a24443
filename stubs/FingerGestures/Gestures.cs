// Stand-in for FingerGestures: the gesture and finger event types the scenes receive.
using UnityEngine;

public enum ContinuousGesturePhase
{
    None,
    Started,
    Updated,
    Ended
}

// A one-finger drag. DeltaMove is the move since the last event; on Started it is the whole move
// from the touch's start point that made the touch a drag.
public class DragGesture
{
    public ContinuousGesturePhase Phase { get; internal set; }
    public Vector2 DeltaMove { get; internal set; }
}

// A two-finger pinch; Delta is the change of the gap between the fingers since the last event.
public class PinchGesture
{
    public ContinuousGesturePhase Phase { get; internal set; }
    public float Delta { get; internal set; }
}

public class TapGesture
{
}

public class FingerDownEvent
{
}

public class FingerUpEvent
{
}
