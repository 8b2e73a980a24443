/*
 * Runs the wedding map: a zoomable field of house buttons that each lead to a scene, plus corner
 * UI, a face icon and a wedding book popup. Three saved guide flags are loaded in Start. They
 * decide which house clicks are honoured, which house draws on top, and whether a hand hint or the
 * popup chain follows loading. The map opens zoomed on the last visited house and tweens back out,
 * while a house click tweens it back in before changing scene. The book's close signal reuses that
 * zoom-in for the scene picked there.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TabTale;
using TabTale.Zenmenia;
using UnityEngine.UI;
using strange.extensions.injector.api;
using strange.extensions.signal.impl;

public class MapSceneManager : CCSceneBase
{
    [SerializeField] private GameObject mMapParent;
    [SerializeField] private Image m_FaceMorphIcon;
    [SerializeField] private GameObject m_MoreApp;
    [SerializeField] private GameObject m_TopLeft;
    [SerializeField] private GameObject m_TopRight;
    [SerializeField] private GameObject m_BottomLeft;
    [SerializeField] private GameObject m_FirstProcessMask;
    [Inject] public WeddingBookPopupCloseSignal WeddingBookSingnal { get; set;}
    private MapHouseButton[] mHouseButtons;
    private MapHouseButton mLastHouseButton;
    private Transform mGownDesige;
    private Transform mGroomDress;
    /// <summary>
    /// Seconds for each zoom tween; the coroutines wait this long before acting.
    /// </summary>
    private float mAnimTime = 0.8f;
    private float mAnimScals = 1.8f;
    /// <summary>
    /// Step 1 is the gown house, step 2 the groom house and step 3 the wedding ceremony house;
    /// these flags are only assigned in Start.
    /// </summary>
    private bool mFirstSetp1Finish;
    private bool mFirstSetp2Finish;
    private bool mFirstSetp3Finish;

    protected override void AddListeners()
    {
        base.AddListeners();
        WeddingBookSingnal.AddListener(WeddingBookClose);
    }

    protected override void RemoveListeners()
    {
        WeddingBookSingnal.RemoveListener(WeddingBookClose);
        base.RemoveListeners();
    }

    protected override void Start()
    {
        // InitButton and OnButtonClick branch on these flags, so they are loaded ahead of
        // base.Start.
        mFirstSetp1Finish = GameData.Instance.recordStateModel.GetBool("first_guide_step_001_finished");
        mFirstSetp2Finish = GameData.Instance.recordStateModel.GetBool("first_guide_step_002_finished");
        mFirstSetp3Finish = GameData.Instance.recordStateModel.GetBool("first_guide_step_003_finished");
        base.Start();
        StartCoroutine(SnapShotWeddingBookIcon());
        // The corner UI stays hidden behind the mask until both the gown and groom steps are done;
        // step 3 plays no part here.
        if(!mFirstSetp1Finish || !mFirstSetp2Finish)
        {
            SetUIEnable(false);
        }
        else
        {
            SetUIEnable(true);
        }
        InitMapUiState();
    }

    protected override void PlayEnd()
    {
        mHouseButtons = null;
        mLastHouseButton = null;
        base.PlayEnd();
    }

    IEnumerator SnapShotWeddingBookIcon()
    {
        // The bride is held in a single standby pose with auto switching off, and the head is
        // captured only after the frame has rendered.
        m_CharacterManager.MainCharacter.Animation.SetAnimatorController("map_bride_animator");
        m_CharacterManager.MainCharacter.Animation.SetAutoSwithEnable(false);
        m_CharacterManager.MainCharacter.Animation.PlayAnimation(
            new CCAnimationData("com_standby", string.Empty, WrapMode.Once));
        yield return new WaitForEndOfFrame();
        // The shot is written to the slot's write path and read back from its read path as a 90 by
        // 90 sprite.
        string tSnapShotPathWrite = CharacterSnapshotControl.SnapShotPath(SnapshotPath.WeddingBookIcon, SnapShotPathModel.Write);
        string tSnapShotPathRead = CharacterSnapshotControl.SnapShotPath(SnapshotPath.WeddingBookIcon, SnapShotPathModel.Read);
        CharacterSnapshotControl.ShotHead(m_CharacterManager.MainCharacter.Dress.body, tSnapShotPathWrite);
        CCTool.SetImageSprite(m_FaceMorphIcon, tSnapShotPathRead, new Vector2(90f, 90f));
        m_FaceMorphIcon.gameObject.SetActive(true);
    }

    public override void OnLoadingFinished()
    {
        base.OnLoadingFinished();
        StartCoroutine(EnterMapAnim());
    }

    public override void InitButton(CCButton pBtn)
    {
        // Caches the gown and groom houses for the guide hand and moves the current step's house
        // to the end of its siblings, so it renders above them.
        if (pBtn is MapHouseButton)
        {
            MapHouseButton tButton = pBtn as MapHouseButton;
            switch (tButton.sceneId)
            {
                case GameSceneID.GownDesign:
                    mGownDesige = tButton.transform;
                    if(!mFirstSetp1Finish)
                    {
                        mGownDesige.SetAsLastSibling();
                    }
                    break;
                case GameSceneID.Dress_Groom:
                    mGroomDress = tButton.transform;
                    if (mFirstSetp1Finish && !mFirstSetp2Finish)
                    {
                        mGroomDress.SetAsLastSibling();
                    }
                    break;
            }
        }
        base.InitButton(pBtn);
    }

    protected override void OnButtonClick(CCButton button)
    {
        // While a step is open, only that step's house responds, and every other button, including
        // FaceMorph and WeddingBook, is ignored until all three steps are done.
        if (!mFirstSetp1Finish)
        {
            if (!(button is MapHouseButton))
                return;

            MapHouseButton tButton = (button as MapHouseButton);
            if (tButton.sceneId != GameSceneID.GownDesign)
                return;
        }
        else if (!mFirstSetp2Finish)
        {
            if (!(button is MapHouseButton))
                return;

            MapHouseButton tButton = (button as MapHouseButton);
            if (tButton.sceneId != GameSceneID.Dress_Groom)
                return;
        }
        else if (!mFirstSetp3Finish)
        {
            if (!(button is MapHouseButton))
                return;

            MapHouseButton tButton = (button as MapHouseButton);
            if (tButton.sceneId != GameSceneID.WeddingCeremony)
                return;
        }

        if (button is MapHouseButton)
        {
            OnHouseButtonClick(button as MapHouseButton);
        }
        else
        {
            switch (button.ButtonID)
            {
                case GameButtonID.FaceMorph:
                    CCBehavior.SetSceneState(SceneEnterEventType.From_Map_Click, GameSceneID.FaceMorph);
                    ChangeScene(GameSceneID.FaceMorph);
                    break;
                case GameButtonID.WeddingBook:
                    ShowWeddingBook();
                    break;
                default:
                    base.OnButtonClick(button);
                    break;
            }
        }
    }

    private void OnHouseButtonClick(MapHouseButton pButton)
    {
        GameMainController.Guide.Hide();
        CCBehavior.SetSceneState(SceneEnterEventType.From_Map_Click, pButton.sceneId);
        StartCoroutine(EnterSceneAnim(pButton));
    }

    IEnumerator EnterSceneAnim(MapHouseButton pButton)
    {
        // Touch stays off through the tween so no second transition can start, and it is
        // re-enabled once ChangeScene is requested.
        GameMainController.Instance.SetTouchEnable(false);

        LeanTween.moveLocal(mMapParent, GetTargetPosition(pButton), mAnimTime).setEase(LeanTweenType.easeOutQuad);
        LeanTween.scale(mMapParent, Vector3.one * mAnimScals, mAnimTime).setEase(LeanTweenType.easeOutQuad);
        yield return new WaitForSeconds(mAnimTime);
        ChangeScene(pButton.sceneId);
        GameMainController.Instance.SetTouchEnable(true);
    }

    IEnumerator EnterMapAnim()
    {
        GameMainController.Instance.SetTouchEnable(false);
        // InitMapUiState has already zoomed onto the last house, so this tweens back to origin at
        // scale 1; without such a house the wait still runs.
        if (mLastHouseButton != null)
        {
            LeanTween.moveLocal(mMapParent, Vector3.zero, mAnimTime).setEase(LeanTweenType.easeOutQuad);
            LeanTween.scale(mMapParent, Vector3.one, mAnimTime).setEase(LeanTweenType.easeOutQuad);
        }
        yield return new WaitForSeconds(mAnimTime);
        FirstGuideProcress();
        GameMainController.Instance.SetTouchEnable(true);
    }

    void FirstGuideProcress()
    {
        // Once steps 1 and 2 are done, the popup chain runs whatever the state of step 3.
        if (!mFirstSetp1Finish)
        {
            GameMainController.Guide.ShowHandClick(mGownDesige.position);
        }
        else if (!mFirstSetp2Finish)
        {
            GameMainController.Guide.ShowHandClick(mGroomDress.position);
        }
        else
        {
            StartCoroutine(ShowPopup());
        }
    }
    
    /// <summary>
    /// 初始化Map UI 显示位置
    /// </summary>
    void InitMapUiState()
    {
        MapHouseButton tWeddingButton = null;
        // Stops at the first house matching the last scene. If none matches, the loop covers every
        // button and the last WeddingCeremony house seen is used; with neither, the map is left
        // unzoomed.
        mHouseButtons = mMapParent.GetComponentsInChildren<MapHouseButton>();
        for (int i = 0; i < mHouseButtons.Length; i++)
        {
            if (mHouseButtons[i].sceneId == m_GameData.lastSceneId)
            {
                mLastHouseButton = mHouseButtons[i];
                break;
            }
            if(mHouseButtons[i].sceneId == GameSceneID.WeddingCeremony)
            {
                tWeddingButton = mHouseButtons[i];
            }
        }
        
        if(mLastHouseButton == null)
        {
            mLastHouseButton = tWeddingButton;
        }

        if (mLastHouseButton != null)
        {
            mMapParent.transform.localScale = Vector3.one * mAnimScals;
            mMapParent.transform.localPosition = GetTargetPosition(mLastHouseButton);
        }
    }

    Vector3 GetTargetPosition(MapHouseButton pButton)
    {
        // Moves the map opposite the house offset times the zoom, clamped to ±550 by ±300. A house
        // at (400, -100) gives x -720, clamped to -550, and y 180, so (-550, 180). The Vector2
        // becomes a Vector3 with z 0.
        float tTargetX = Mathf.Clamp(pButton.transform.localPosition.x * -1 * mAnimScals, -550, 550);
        float tTargetY = Mathf.Clamp(pButton.transform.localPosition.y * -1 * mAnimScals, -300, 300);
        return new Vector2(tTargetX, tTargetY);
    }

    void ShowWeddingBook()
    {
        // Logs a Scene_Entry count, then resets the entry state to From_Other with no scene before
        // the popup opens.
        List<object> tList = new List<object>(){"From_Other",
                             "map_wedding_album",
                            "0_Progress",
                            CCBehavior.DoneNumber};
        CCFlurry.Count("Scene_Entry", tList.ToArray());
        CCBehavior.SetSceneState(SceneEnterEventType.From_Other, GameSceneID.None);
        m_MainController.ShowPopup("WeddingBookPopup");       
    }

    void WeddingBookClose(GameSceneID pId)
    {
        // Zooms into the house of the scene picked in the book; if no house has that scene,
        // nothing happens.
        foreach (var item in mHouseButtons)
        {
            if(item.sceneId==pId)
            {
                CCBehavior.SetSceneState(SceneEnterEventType.From_WeddingAlbum_Click, pId);
                StartCoroutine(EnterSceneAnim(item));
                break;
            }
        }
    }

    IEnumerator ShowPopup()
    {
        // The gift card needs the daily flag and an unlocked wedding, and then shows only if the
        // wedding product is unbought or the first flow is unfinished.
        bool tCanPopup = DailySceneLockData.Instance.GetPopEnable();
        bool tWeddingLocked = StoreData.Instance.IsSceneLocked(GameSceneID.WeddingCeremony);

        if (tCanPopup && !tWeddingLocked)
        {
            if (!StoreData.Instance.IsPurchased(GameProductID.WeddingCeremony))
            {
                m_MainController.ShowPopup("DailyGiftCard");
            }
            else if (!CCBehavior.FirstFlowFinished)
            {
                m_MainController.ShowPopup("DailyGiftCard");
            }
        }
        // Polls each frame until the popup closes, and passes at once if none was shown.
        while (m_MainController.isPopupShowing)
        {
            yield return new WaitForEndOfFrame();
        }
        // The gift popup can send the player straight to the ceremony. The flag is cleared so this
        // acts once, and the rate-us and wedding book steps are skipped.
        if (DailyGiftPopupView.canGoMain)
        {
            DailyGiftPopupView.canGoMain = false;
            foreach (MapHouseButton item in mHouseButtons)
            {
                if (item.sceneId == GameSceneID.WeddingCeremony)
                {
                    CCBehavior.SetSceneState(SceneEnterEventType.From_Other, GameSceneID.WeddingCeremony);
                    StartCoroutine(EnterSceneAnim(item));
                    yield break;
                }
            }
        }
        if (GameData.Instance.FinishRateusShowedLimit())
        {
            m_MainController.ShowPopup("RateUsPopup");
        }
        while (m_MainController.isPopupShowing)
        {
            yield return new WaitForEndOfFrame();
        }
        // Reopens the book after the rate-us popup closes, if the book's static flag is set.
        if(WeddingBookPopup.HadSceneFinished)
        {
            ShowWeddingBook();
        }
    }

    void SetUIEnable(bool pEnable)
    {
        m_TopLeft.SetActive(pEnable);
        m_TopRight.SetActive(pEnable);
        m_BottomLeft.SetActive(pEnable);
        m_MoreApp.SetActive(pEnable);
        m_FirstProcessMask.SetActive(!pEnable);
    }
}
