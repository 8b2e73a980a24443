using UnityEngine;

/// <summary>
/// Toggle for the global sound setting. Start syncs isOn from the stored setting. Each click
/// applies isOn and logs Sound_On or Sound_Off under Cover_Page.
/// </summary>
public class SoundButtonView : CCToggleButton
{

    protected override void Start()
    {
        base.Start();
        isOn = CCSound.GetSoundEnable();
        UpdateSprite();
        CCSound.SetSoundEnable(isOn);
    }

    protected override void OnButtonClick()
    {
        base.OnButtonClick();
        CCSound.SetSoundEnable(isOn);
        string status = isOn ? "On" : "Off";
        status = "Sound_" + status;
        CCFlurry.Count("Cover_Page", "Clicks", status);
    }
}
