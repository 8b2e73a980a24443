using UnityEngine;

/// <summary>
/// The daily gift card ("DailyGiftCard"): today's ceremony is free. Taking the gift sets canGoMain,
/// which the map reads after the popup closes to go straight to the wedding.
/// </summary>
public class DailyGiftPopupView : CCPopupView
{
    public static bool canGoMain = false;

    protected override void Start()
    {
        canGoMain = false;
        base.Start();
    }

    protected override void OnButtonClick(CCButton button)
    {
        switch (button.ButtonID)
        {
            case GameButtonID.Popup_Sure:
            case GameButtonID.Scene_Gift:
            case GameButtonID.Map_Gift_Btn:
                canGoMain = true;
                ClosePopup();
                break;
            default:
                base.OnButtonClick(button);
                break;
        }
    }
}
