/*
 * Drives the cover shoot scene. Start registers the singleton, gives the bride and a newly created
 * groom one shared CSAnimationData, and indexes every CoverShootPhotoView child by PhotoID.
 * Choosing a cover in the start popup raises the selected signal, which stops stand-by and shows
 * the talk. Each shot button press runs PhotoShot, which takes the next of the three photos in the
 * order 01, 02, 03; the third opens the result popup. The restart signal deletes the temp PNGs and
 * reopens the start popup, and PlayEnd cleans up and reports progress.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.UI;
using System.IO;

public class CSRestartSingal : strange.extensions.signal.impl.Signal { }

public class GameCoverShootSceneManager : CCSceneBase
{
    ///单例
    private static GameCoverShootSceneManager _this;
    public static GameCoverShootSceneManager Instance { get { return _this; } }
    [Inject] public CSRestartSingal m_RestartSingal { get; set; }
    [Inject] public CSStartSelectedSingal m_SelectedSingal { get; set; }

    [SerializeField] private CSTalkControl m_Talk;
    [SerializeField] private RectTransform m_Camera_White;

    private string m_SavePath;
    private Dictionary<CoverPhotoID, CoverShootPhotoView> m_ShotViewDict;
    private CoverShootPhotoView m_CurShootView;
    private CSCameraControl m_CameraControl;
    [SerializeField] private GameObject m_CameraEffect;
    [SerializeField] private GameObject m_ShotButton;
    [SerializeField] private GameObject m_3DScene;

    public CSAnimationData m_AniData;

    #region 监听

    protected override void AddListeners()
    {
        base.AddListeners();
        m_RestartSingal.AddListener(RestartScene);
        m_SelectedSingal.AddListener(SetPhotoCover);
    }

    protected override void RemoveListeners()
    {
        base.RemoveListeners();
        m_RestartSingal.RemoveListener(RestartScene);
        m_SelectedSingal.RemoveListener(SetPhotoCover);
    }

    #endregion

    // 记录完成进度
    private SceneProcessData<CoverPhotoID> m_SceneProcessData;

    protected override void Start()
    {
        base.Start();
        // Instance is set only here, so it is null until Start has run.
        _this = this;

        m_SceneProcessData = new SceneProcessData<CoverPhotoID>();

        m_CharacterManager.MainCharacter.Animation.SetAnimatorController("photo_bride_animator");
        CSAnimationData data = new CSAnimationData();
        // This one data object is shared by bride and groom, so a later SetStanbyEnable on
        // m_AniData switches both at once.
        data.SetStanbyEnable(true);

        m_AniData = data;

        // The bouquet is hidden for the shoot; PlayEnd turns it back on.
        m_CharacterManager.MainCharacter.Dress.SetObjectEnable(DressCategory.Bouquets, false);
        m_CharacterManager.MainCharacter.Animation.SetAnimationData(data);
        m_CharacterManager.MainCharacter.Animation.SetAutoSwithEnable(true);
        m_CharacterManager.MainCharacter.Animation.SwitchAnimation();


        CCCharacterControl groom = CCCharacterControl.CreateCharacter(GameCharacterID.Bridgroom, null);
        groom.Animation.SetAnimatorController("photo_groom_animator");
        m_CharacterManager.SetDress(groom);

        // The groom's animation callback is OnPlayAnimation, whose body is empty.
        groom.Animation.m_OnPlayAnimation = OnPlayAnimation;

        groom.Shadow.SetFollowRootTrans(groom.Bone.transform);
        groom.Shadow.RootOffset = new Vector3(0.02f, 0, 0);
        groom.Shadow.followY = false;
        groom.Animation.SetAnimationData(data);

        groom.Animation.SwitchAnimation();

        m_CameraControl = GetComponentInChildren<CSCameraControl>();

        m_ShotViewDict = new Dictionary<CoverPhotoID, CoverShootPhotoView>();
        var items = GetComponentsInChildren<CoverShootPhotoView>();
        foreach (var item in items)
        {
            // Dictionary.Add throws on a repeated PhotoID, and GetNextShootView looks up 01, 02
            // and 03 directly, so each must appear exactly once.
            m_ShotViewDict.Add(item.PhotoID, item);
        }
    }

    public override void OnLoadingFinished()
    {
        base.OnLoadingFinished();
        if (!m_SceneLocked)
        {
            m_MainController.ShowPopup("cover_start");
        }
    }

    protected override void PlayEnd()
    {
        base.PlayEnd();
        // Deletes every photo PNG before the scene ends, then restores the bouquet and reports the
        // score, with 3 as the number of photos PhotoShot cycles through.
        DeleteTempFile();
        m_CharacterManager.MainCharacter.Dress.SetObjectEnable(DressCategory.Bouquets, true);

        // 计算进度
        WeddingScoreData.Instance.UpdateProgress(GameSceneID.CoverShoot, m_SceneProcessData.GetFinishedScore(3));
    }

    protected override void OnButtonClick(CCButton button)
    {
        base.OnButtonClick(button);

        GameButtonID btnID = button.ButtonID;
        switch (btnID)
        {
            case GameButtonID.Photo_Photoshot:
                StartCoroutine(PhotoShot());
                break;
        }
    }

    IEnumerator PhotoShot()
    {
        m_CameraEffect.SetActive(false);
        // Touch stays off through the flash and the photo fly-in; CoverShootPhotoView.DelayMove
        // turns it back on at its end.
        m_MainController.SetTouchEnable(false);
        // 闪光特效
        LeanTween.color(m_Camera_White, Color.white, 0.1f);
        yield return new WaitForSeconds(0.1f);
        LeanTween.color(m_Camera_White, new Color(1, 1, 1, 0), 0.1f);
        yield return new WaitForSeconds(0.1f);

        // The previous photo is deselected first, so only the current one shows the selected
        // marker once DelayMove finishes.
        if (m_CurShootView != null)
        {
            m_CurShootView.SetSelectedEnable(false);
        }

        m_CurShootView = GetNextShootView();

        if (m_CurShootView.PhotoID == CoverPhotoID.CS_Cover_01)
        {
            CharacterSnapshotControl.ShotCoverShotScene(1);
        }
        else if (m_CurShootView.PhotoID == CoverPhotoID.CS_Cover_02)
        {
            CharacterSnapshotControl.ShotCoverShotScene(2);
        }
        else if (m_CurShootView.PhotoID == CoverPhotoID.CS_Cover_03)
        {
            CharacterSnapshotControl.ShotCoverShotScene(3);
        }

        // 快照赶在移动相机之前
        yield return StartCoroutine(m_CurShootView.TakeShoot());

        m_CameraEffect.SetActive(true);

        if (m_CurShootView.PhotoID == CoverPhotoID.CS_Cover_01)
        {
            // The camera moves in after the first two shots only. The third shot instead hides the
            // shot button and opens the result popup, with stand-by back on.
            m_CameraControl.MoveIn(1);
        }
        else if (m_CurShootView.PhotoID == CoverPhotoID.CS_Cover_02)
        {
            m_CameraControl.MoveIn(2);
        }

        if (m_CurShootView.PhotoID == CoverPhotoID.CS_Cover_03)
        {
            m_ShotButton.SetActive(false);
            m_MainController.ShowPopup("cover_result");
            m_AniData.SetStanbyEnable(true);
        }

        // A photo is recorded as finished only once TakeShoot has completed.
        m_SceneProcessData.AddFinished(m_CurShootView.PhotoID);
    }


    /// <summary>
    /// 下一个照片
    /// </summary>
    /// <returns></returns>
    CoverShootPhotoView GetNextShootView()
    {
        // Cycles 01 → 02 → 03 → 01. After a restart m_CurShootView is still cover 03, so the next
        // shot starts at 01 again.
        if (m_CurShootView == null)
        {
            return m_ShotViewDict[CoverPhotoID.CS_Cover_01];
        }

        if (m_CurShootView.PhotoID == CoverPhotoID.CS_Cover_01)
        {
            return m_ShotViewDict[CoverPhotoID.CS_Cover_02];
        }
        else if (m_CurShootView.PhotoID == CoverPhotoID.CS_Cover_02)
        {
            return m_ShotViewDict[CoverPhotoID.CS_Cover_03];
        }
        else
        {
            return m_ShotViewDict[CoverPhotoID.CS_Cover_01];
        }
    }

    /// <summary>
    /// 获取封面的路径
    /// </summary>
    /// <returns></returns>
    public string GetPhotoPath(CoverPhotoID ID)
    {
        // SavePath is unset until that view has been shot, and after DeleteTempFile it still names
        // the deleted file.
        return m_ShotViewDict[ID].SavePath;
    }

    /// <summary>
    /// 获取Sprite
    /// </summary>
    /// <returns></returns>
    public Sprite GetPhotoSprite(CoverPhotoID ID)
    {
        return m_ShotViewDict[ID].Photo.sprite;
    }

    /// <summary>
    /// 重新开始
    /// </summary>
    void RestartScene()
    {
        DeleteTempFile();
        foreach (var item in m_ShotViewDict)
        {
            item.Value.Photo.gameObject.SetActive(false);
        }
        // The camera returns to position 0 and the shot button comes back, undoing what the third
        // shot did.
        m_CameraControl.MoveIn(0);
        m_ShotButton.SetActive(true);
        m_MainController.ShowPopup("cover_start");
    }

    /// <summary>
    /// 删除临时保存的文件
    /// </summary>
    void DeleteTempFile()
    {
        foreach (var item in m_ShotViewDict)
        {
            // File.Exists is false for a null or empty path, so views not yet shot are skipped.
            if (File.Exists(item.Value.SavePath))
            {
                File.Delete(item.Value.SavePath);
            }
        }
    }

    /// <summary>
    /// 设置封面
    /// </summary>
    /// <param name="ID"></param>
    void SetPhotoCover(CoverPhotoID ID)
    {
        // The chosen ID is not stored. The signal only ends stand-by and, after a 0.6 s pause,
        // plays the talk.
        m_AniData.SetStanbyEnable(false);
        StartCoroutine(ShowTalk());
    }

    protected override void OnPopupClosed(string popupkey)
    {
        base.OnPopupClosed(popupkey);
        if (popupkey == "store")
        {
            // Returning from the store reopens the start popup under the same lock check as
            // OnLoadingFinished.
            if (!m_SceneLocked)
            {
                m_MainController.ShowPopup("cover_start");
            }
        }
    }

    IEnumerator ShowTalk()
    {
        yield return new WaitForSeconds(0.6f);
        yield return StartCoroutine(m_Talk.Show());
    }

    public void OnPlayAnimation(CCAnimationData data)
    {
    }

}
