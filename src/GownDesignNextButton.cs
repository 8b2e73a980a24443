/*
 * A step button that starts a looping scale pulse when CanClick is set true; a click, if allowed,
 * stops the pulse, dispatches its stepType, disables further clicks and resets the scale.
 */
using UnityEngine;


public class GownDesignNextButton : CCButton
{
    [Inject]
    public GownDesignStepUIControlSignal stepSignal { get; set; }

    private static float animTime = 1f;
    private bool canClick;

    public bool CanClick
    {
        set
        {
            canClick = value;
            if (canClick)
            {
                LeanTween.cancel(this.gameObject);
                PlayAnim();
            }
        }
    }

    public GownDesignStepType stepType = GownDesignStepType.Shape;
    protected override void OnButtonClick()
    {
        if(!canClick)
            return;
        base.OnButtonClick();
        LeanTween.cancel(this.gameObject);
        stepSignal.Dispatch(stepType);
        canClick = false;
        transform.localScale = Vector3.one;
    }

    private void PlayAnim()
    {
        // Scales to 1.1 and back over animTime each way, looping until cancelled.
        LeanTween.scale(this.gameObject, Vector3.one * 1.1f, animTime).setLoopPingPong();
    }
}
