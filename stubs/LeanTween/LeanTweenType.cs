// Stand-in for LeanTween: LeanTweenType, the easing curves the code names.
public enum LeanTweenType
{
    linear,
    easeOutQuad,
    easeInOutQuad,
    easeInOutSine,
    easeInBack,
    easeOutBack,
    easeOutBounce
}
