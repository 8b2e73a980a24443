using System;
using UnityEngine;
using strange.extensions.signal.impl;

// Gestures from the main controller's FingerGestures handlers.
public class DragGestureSignal : Signal<DragGesture>
{
}

public class PinchGestureSignal : Signal<PinchGesture>
{
}

public class DownEventSignal : Signal<FingerDownEvent>
{
}

public class UpEventSignal : Signal<FingerUpEvent>
{
}

// Scene step and next button.
public class SceneStepSingal : Signal<int>
{
}

public class NextButtonStateSingal : Signal<NextButtonState>
{
}

// File path of the image, then the callback told whether it was saved.
public class SaveImageSignal : Signal<string, Action<bool>>
{
}

// Cover page.
public class GameKeepTransitionSignal : Signal<bool>
{
}

public class ShowOrHideMoreAppsSignal : Signal<bool>
{
}

// Spa.
public class SpaNextSignal : Signal<SpaCategory>
{
}

// Cake frosting: item index, colour layer, texture coordinate.
public class CakeColorSingal : Signal<int, int, Vector2>
{
}

public class CakeColorEndSingal : Signal
{
}

// Cake item chosen from the list (shape, topper).
public class CakeItemSingal : Signal<CakeItemInfo>
{
}
