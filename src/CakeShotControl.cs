using UnityEngine;
using UnityEngine.UI;
using System;
using System.IO;

public class CakeShotControl : CCPopupView
{
	[Inject]
	public SaveImageSignal m_SavePhotoSingal { get; set;}


	[SerializeField]
	private Image m_Picture;

	protected override void Start()
	{
        base.Start();
        Shot();
	}

    protected override void OnDestroy()
    {
        base.OnDestroy();
        UnityEngine.Object.Destroy(m_ShotTexture);
    }

	protected override void OnButtonClick (CCButton pButton)
	{
		switch (pButton.ButtonID) {
		case GameButtonID.Download:
                Download();
                break;
		default:
			base.OnButtonClick (pButton);
			break;
		}
	}


	[HideInInspector]
    public string shotName = "cake_shot";

    private string mTempScreenShot = null;

    private Texture2D m_ShotTexture;


    /// <summary>
    /// Captures a rect with a 740:530 aspect at full screen height (full width on a narrower
    /// screen), from the left edge; at height 530 the width is 740.
    /// </summary>
    private void Shot()
	{

        // The camera is centred for the capture and moved back to -0.1 right after.
        Camera.main.transform.SetLocal_X(0);

        int height = Mathf.Min(Screen.height, Screen.width * 530 / 740);
        var snap=CCLoad.GetScreenShotWithRect(new Rect(0, 0, height * 740 / 530, height), null);
        m_Picture.sprite = snap.TextureToSprite();
        m_Picture.color = Color.white;

        byte[] bytes = snap.EncodeToPNG();
        mTempScreenShot = string.Format("{0}/wedding_{1}.png", Application.temporaryCachePath, shotName);
        // The PNG written here is the file Download later copies; the copy is passed on for saving.
        File.WriteAllBytes(mTempScreenShot, bytes);

        Camera.main.transform.SetLocal_X(-0.1f);

        bytes = null;

        m_ShotTexture = snap;
        snap = null;
	}

    private void Download()
    {
        // Does nothing when no shot was written or the file is gone.
        if (string.IsNullOrEmpty(mTempScreenShot) || !File.Exists(mTempScreenShot)) return;

        byte[] bytes = File.ReadAllBytes(mTempScreenShot);
        // The time in the name keeps repeated downloads from overwriting each other.
        string path = string.Format("{0}/wedding_{1}_{2}.png", Application.temporaryCachePath, shotName, CCTool.GetTime());
        File.WriteAllBytes(path, bytes);

        // The popup closes whatever the save result was.
        m_SavePhotoSingal.Dispatch(path, delegate(bool saved)
        {
            ClosePopup();
        });
       
    }

	protected override void PlayEnd ()
	{
		CCBehavior.SetSceneState (SceneEnterEventType.From_Done_Click, GameSceneID.Spa);
		GameMainController.EnterScene (GameSceneID.Spa);
	}
}
