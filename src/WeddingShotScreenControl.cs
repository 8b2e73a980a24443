/*
 * Screenshot popup. The shot button freezes the time scale, captures a fixed-aspect region of the
 * screen, shows it in the picture, and writes it as a PNG to the temporary cache under shotName.
 * Download writes a second, timestamped copy of the same bytes and dispatches SaveImageSignal,
 * then finishes when the callback answers. Finish and listener removal both set the time scale
 * back to 1, and Clean releases the texture, sprite and bytes.
 */
using UnityEngine;
using System;
using System.IO;
using UnityEngine.UI;
public class WeddingShotScreenControl : WeddingScreenBaseControl
{
    [SerializeField]
    private GameObject m_ShotButton;

    [SerializeField]
    private Image m_Picture;

    [SerializeField]
    private GameObject m_CenterObj;

    //变量
    [HideInInspector]
    public string shotName;
    public bool isShoting;

    private string mTempScreenShot;
    private Texture2D mShotTexture;
    private Sprite mShotSprite;
    private byte[] mBytes;

    public static string ControlPrefabs = "Canvas_Shot";

    [Inject]
    public SaveImageSignal m_SavePhotoSingal { get; set; }

    protected override void RemoveListeners()
    {
        // Resetting the scale here keeps the game from staying frozen if the screen is removed
        // after a shot without Finish.
        Time.timeScale = 1;

        base.RemoveListeners();
    }

    protected override void InitControl()
    {
        base.InitControl();

        m_CenterObj.SetActive(false);

        CCAction.ScalePingPongTo(m_ShotButton, Vector3.one * 1.1f, 0.5f, LeanTweenType.linear);
    }

    protected override void OnButtonClick(CCButton pButton)
    {
        switch (pButton.ButtonID)
        {

            case GameButtonID.Popup_Close: Finish(); break;
            // Time stays frozen at 0 until Finish or RemoveListeners sets it back to 1.
            case GameButtonID.Photo_ScreenShot: Time.timeScale = 0; Shot(); break;
            case GameButtonID.Download: Download(); break;

            default: base.OnButtonClick(pButton); break;
        }
    }

    public void Finish()
    {
        isShoting = false;

        if (m_ShotButton != null)
        {
            m_ShotButton.SetActive(true);
        }
        if (m_CenterObj != null)
        {
            m_CenterObj.SetActive(false);
        }

        Clean();

        Time.timeScale = 1;
    }

    private void Shot()
    {
        isShoting = true;

        m_ShotButton.SetActive(false);
        m_CenterObj.SetActive(true);

        // Capture width is height * 740 / 530 from the bottom-left corner; e.g. a 1060-high screen
        // gives a 1480-wide shot. A narrower screen is shot at its full width and less height.
        int height = Mathf.Min(Screen.height, Screen.width*530/740);
        mShotTexture = CCLoad.GetScreenShotWithRect(new Rect(0, 0, height*740/530, height), null, TextureFormat.RGB24);
        mShotSprite = CCTool.TextureToSprite(mShotTexture);
        mBytes = mShotTexture.EncodeToPNG();

        // The name depends only on shotName, so a later shot with the same name overwrites this
        // file.
        mTempScreenShot = string.Format("{0}/wedding_{1}.png", Application.temporaryCachePath, shotName);
        File.WriteAllBytes(this.mTempScreenShot, mBytes);

        m_Picture.sprite = this.mShotSprite;
        // A white tint shows the captured sprite with its colours unchanged.
        m_Picture.color = new Color(1, 1, 1);
    }

    private void Download()
    {
        // With no temp file, no shot exists to save, so Download just closes the preview.
        if (string.IsNullOrEmpty(mTempScreenShot) || !File.Exists(mTempScreenShot))
        {
            Finish();
        }
        else if (mBytes != null)
        {
            string tFileName = string.Format("{0}/wedding_{1}_{2}.png", Application.temporaryCachePath, shotName, DateTimeToStamp(DateTime.Now));
            File.WriteAllBytes(tFileName, mBytes);
            // With mBytes cleared, a second Download before Finish does nothing, because both
            // branches fail.
            mBytes = null;

            m_SavePhotoSingal.Dispatch(tFileName, (saved) =>
            {
                // Finish runs whatever the saved flag reports.
                Finish();
            });
        }
    }

    private int DateTimeToStamp(System.DateTime time)
    {
        // Whole seconds since the Unix epoch taken in local time, truncated to int.
        System.DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        return (int)(time - startTime).TotalSeconds;
    }

    protected override void OnDestroy()
    {
        // This frees the texture and sprite when the screen is destroyed without going through
        // Finish.
        Clean();
        base.OnDestroy();
    }

    private void Clean()
    {
        if (mShotTexture != null)
        {
            // Textures and sprites hold native memory that is freed only by Destroy, not by
            // dropping the reference.
            Destroy(mShotTexture);
            mShotTexture = null;
        }

        if (mShotSprite != null)
        {
            Destroy(mShotSprite);
            mShotSprite = null;
        }

        mBytes = null;
    }

}
