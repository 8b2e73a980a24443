/*
 * Runs the photo-shoot result popup. Awake gathers the CSResultItem children by photo ID, parks
 * the photos above the view and the character below it, and preselects cover 03. showAppear then
 * animates everything in with touch disabled. Photo clicks move the highlight between the low and
 * high roots. The button handler saves the chosen photo, restarts the shoot, or leaves for another
 * scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TabTale;

public partial class CSResultPopup : CCPopupView
{
    [Inject]
    public SaveImageSignal m_SavePhotoSingal { get; set; }

    [Inject]
    public CSRestartSingal m_RestartSingal { get; set; }

    public GameObject m_Character;
    public GameObject mPeopleTalk;
    public SceneNextButton mBtnOk;
    public GameObject mBtnSave;

    [SerializeField]
    private SceneNextButton m_SceneNext;
    [SerializeField]
    private GameObject m_BtnClose;

    [SerializeField]
    private Transform m_Root_Low;
    [SerializeField]
    private Transform m_Root_High;

    /// <summary>
    /// Filled in Awake; showAppear looks up all three cover IDs, so each must have a child item.
    /// </summary>
    private Dictionary<CoverPhotoID, CSResultItem> m_PhotoViewDict;

    /// <summary>
    /// Dereferenced by OnPhotoClick and by the OK and save cases, so a child with CS_Cover_03 must
    /// exist to set it initially.
    /// </summary>
    private CSResultItem m_SelectedItem;


    protected override void Awake()
    {
        base.Awake();

        // Parked offscreen (character at −250, photos at 768) so showAppear can tween them to
        // their resting Y.
        CCPosition.SetLocal_Y(m_Character.transform, -250f);
        mPeopleTalk.transform.localScale = Vector3.zero;

        m_PhotoViewDict = new Dictionary<CoverPhotoID, CSResultItem>();
        CSResultItem[] list = GetComponentsInChildren<CSResultItem>();
        foreach (CSResultItem item in list)
        {
            item.onPhotoClick = OnPhotoClick;
            // Dictionary.Add throws on a repeated key, so no two child items may share a PhotoID.
            m_PhotoViewDict.Add(item.PhotoID, item);
            CCPosition.SetLocal_Y(item.transform, 768f);

            item.SetSprite(GameCoverShootSceneManager.Instance.GetPhotoSprite(item.PhotoID));

            if (item.PhotoID == CoverPhotoID.CS_Cover_03)
            {
                m_SelectedItem = item;
                m_SelectedItem.SetSelected(true);
                // The selected photo sits under the high root at 1.2× scale; OnPhotoClick keeps
                // that pairing for whichever item is selected.
                m_SelectedItem.transform.parent = m_Root_High;
                m_SelectedItem.transform.localScale = Vector3.one * 1.2f;
            }
        }

        mBtnOk.gameObject.SetActive(false);
        mBtnSave.SetActive(false);
        m_SceneNext.gameObject.SetActive(false);
        m_BtnClose.SetActive(false);
    }

    protected override void Start()
    {
        base.Start();
        StartCoroutine(showAppear());
    }


    protected override void AddListeners()
    {
        base.AddListeners();
    }

    protected override void RemoveListeners()
    {
        base.RemoveListeners();
    }

    /// <summary>
    /// Timeline: the photos start at 0, 0.2 and 0.4 s, the character rises at 1.2 s, the bubble and
    /// OK button appear at 1.4 s, and the particle, sound and touch return at 1.6 s.
    /// </summary>
    private IEnumerator showAppear()
    {
        m_MainCtrl.SetTouchEnable(false);
        CCAction.MoveLocalY(m_PhotoViewDict[CoverPhotoID.CS_Cover_01].gameObject, 50f, 0.8f, LeanTweenType.easeOutBack);
        yield return new WaitForSeconds(0.2f);
        CCAction.MoveLocalY(m_PhotoViewDict[CoverPhotoID.CS_Cover_02].gameObject, 100f, 0.8f, LeanTweenType.easeOutBack);
        yield return new WaitForSeconds(0.2f);
        CCAction.MoveLocalY(m_PhotoViewDict[CoverPhotoID.CS_Cover_03].gameObject, 50f, 0.8f, LeanTweenType.easeOutBack);
        yield return new WaitForSeconds(0.8f);
        LeanTween.moveLocalY(m_Character, 0f, 0.2f);
        yield return new WaitForSeconds(0.2f);
        LeanTween.scale(mPeopleTalk, Vector3.one, 0.2f);
        mBtnOk.gameObject.SetActive(true);
        mBtnOk.Show();
        yield return new WaitForSeconds(0.2f);
        CCLoad.LoadGameObject("particle_getfree", mBtnOk.transform, true);
        CCSound.Play(GameAudioType.Gift_Open);
        m_MainCtrl.SetTouchEnable(true);
    }

    private void OnPhotoClick(CSResultItem item)
    {
        // The old item is demoted before m_SelectedItem is reassigned. If the clicked item is
        // already selected, it ends selected, under the high root and tweened to 1.2.
        CCAction.ScaleTo(m_SelectedItem.gameObject, Vector3.one * 1f, 0.25f, LeanTweenType.linear);
        m_SelectedItem.SetSelected(false);
        m_SelectedItem.transform.SetParent(m_Root_Low);

        m_SelectedItem = item;
        CCAction.ScaleTo(m_SelectedItem.gameObject, Vector3.one * 1.2f, 0.3f, LeanTweenType.linear);
        m_SelectedItem.SetSelected(true);
        m_SelectedItem.transform.SetParent(m_Root_High);
    }

    protected override void OnButtonClick(CCButton button)
    {
        base.OnButtonClick(button);
        switch (button.ButtonID)
        {
            case GameButtonID.CS_Result_OK:
                {
                    SaveWeddingBookImage();
                    StartCoroutine(showSelectEffect());
                }
                break;
            case GameButtonID.CS_Result_Save:
                {
                    // The path is read before ClosePopup.
                    string path = GameCoverShootSceneManager.Instance.GetPhotoPath(m_SelectedItem.PhotoID);
                    ClosePopup();
                    // Map navigation runs in the save callback, after saving finishes. It ignores
                    // the saved flag, so the map is entered either way.
                    m_SavePhotoSingal.Dispatch(path, (saved) =>
                    {
                        CCBehavior.SetSceneState(SceneEnterEventType.From_Other, GameSceneID.Map);
                        GameMainController.EnterScene(GameSceneID.Map);
                    });
                }
                break;
            case GameButtonID.Scene_Next:
                {
                    CCBehavior.SetSceneState(SceneEnterEventType.From_Done_Click, GameSceneID.Cakedesign);
                    GameMainController.EnterScene(GameSceneID.Cakedesign);
                }
                break;
            case GameButtonID.Scene_Back:
                CCBehavior.SetSceneState(SceneEnterEventType.From_Other, GameSceneID.Map);
                GameMainController.EnterScene(GameSceneID.Map);
                break;
            case GameButtonID.CS_Result_Close:
                ClosePopup();
                // Closing dispatches the restart signal instead of changing scene.
                m_RestartSingal.Dispatch();
                break;
        }
    }

    public override bool OnBackButtonPress()
    {
        return base.OnBackButtonPress();
    }

    private void SaveWeddingBookImage()
    {
        // Covers 01–03 map to snapshot slots 1–3; any other ID saves nothing.
        switch (m_SelectedItem.PhotoID)
        {
            case CoverPhotoID.CS_Cover_01:
                 CharacterSnapshotControl.SaveCoverShootScene(1);
                break;
            case CoverPhotoID.CS_Cover_02:
                CharacterSnapshotControl.SaveCoverShootScene(2);
                break;
            case CoverPhotoID.CS_Cover_03:
                CharacterSnapshotControl.SaveCoverShootScene(3);
                break;
        }
    }
}
