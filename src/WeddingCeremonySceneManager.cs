/*
 * Runs the wedding ceremony as a chain of stages held in mSceneState. ChangeSceneState moves the
 * state one step and starts that stage's setup method or coroutine. Each stage hands control back
 * by calling ChangeSceneState again, either at the end of its coroutine or through an
 * OnNextScreenBtnClick callback on a UI screen it loads. InitWedding prepares the bride, groom,
 * flower girl, the m_MushiAnim animator and the cake, then an intro animation starts the first
 * stage. Many coroutines activate a scene object and poll it until it is destroyed. The cake stage
 * pauses time and reads swipes through OnSceneDrag and CheckCut, and after scoring the scene
 * leaves for cake design or the map.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using TabTale.Zenmenia;
using UnityEngine;

/// <summary>
/// Overrides AddListeners, RemoveListeners, Start, PlayEnd, OnButtonClick and OnBackButtonPress of
/// CCSceneBase, and each override calls the base version.
/// </summary>
public class WeddingCeremonySceneManager : CCSceneBase
{
    [SerializeField]
    WeddingNextScreenButton             m_NextScreenBtn;
    [SerializeField]
    Animator                            m_MushiAnim;
    [SerializeField]
    GameObject                          m_Guest;
    [SerializeField]
    GameObject                          m_InitAnim;
    [SerializeField]
    GameObject                          m_01;
    [SerializeField]
    GameObject                          m_02;
    [SerializeField]
    GameObject                          m_03;
    [SerializeField]
    GameObject                          m_04;
    [SerializeField]
    GameObject                          m_05;
    [SerializeField]
    GameObject                          m_WearRing;
    [SerializeField]
    GameObject                          m_Dance;
    [SerializeField]
    GameObject                          m_Kiss;
    [SerializeField]
    GameObject                          m_Hug;
    [SerializeField]
    GameObject                          m_TaoJieZhi;
    [SerializeField]
    GameObject                          m_CameraLookGirl;
    [SerializeField]
    GameObject                          m_CameraGroomSmall;
    [SerializeField]
    Transform                           m_3DModelParent;
    [SerializeField]
    ArrowGuide                          m_LeftArrowGuide; 
    [SerializeField]
    ArrowGuide                          m_RightArrowGuide;
    [SerializeField]
    Transform                           m_CakeLight;

    /// <summary>
    /// Local position given to the flower girl's root in InitWedding.
    /// </summary>
    Vector3                             mGirlStartPos = new Vector3(0, 0, 9.5f);
    /// <summary>
    /// Starts at the enum's zero value. Only ChangeSceneState changes it, one enum step at a time.
    /// </summary>
    WeddingState                        mSceneState;
    CCCharacterControl                  mBrideCharacterCtrl;
    CCCharacterControl                  mGroomCharacterCtrl;
    CCCharacterControl                  mFlowerGirlCharacterCtrl;
    GameObject                          mGroomRoot;
    Transform                           mFlowerGirlRoot;
    /// <summary>
    /// Either the cake held in CakeData.Instance.Cake or a randomly built one. After the eating
    /// step it is destroyed and set to null, and PlayEnd checks it again before destroying it.
    /// </summary>
    CakeControl                         mCakeCtrl;
    /// <summary>
    /// Copy of the cake's ShapeIndex. It chooses both the cake's rotation and where the cut piece
    /// moves.
    /// </summary>
    int                                 mCakeShap;
    bool                                mMuShiGoom;
    FlowerGirlScreenControl             mFlowerGirlScreenControl;
    /// <summary>
    /// The first accepted swipe sets mLeftCutFinish and the second sets mCustomeCutCakeFinish.
    /// mIsCustomeCutingCake is true only while a swipe is being awaited.
    /// </summary>
    bool                                mLeftCutFinish;
    bool                                mCustomeCutCakeFinish;
    bool                                mIsCustomeCutingCake;
    /// <summary>
    /// Hand effects that follow the bride's hands during the dance. They are destroyed after the
    /// dance and, if still present, in PlayEnd.
    /// </summary>
    GameObject                          mLeftEffect;
    GameObject                          mRightEffect;
    /// <summary>
    /// Drag start and end points in UI camera viewport coordinates, where 0 to 1 spans the screen
    /// on each axis.
    /// </summary>
    Vector3                             mCutStartPos;
    Vector3                             mCutEndPos;
    /// <summary>
    /// The current snapshot screen. Snapshot replaces it and DelateSnapshot destroys it, so at most
    /// one exists at a time.
    /// </summary>
    WeddingShotScreenControl            mWeddingShotScreenControl;


    [Inject]
    public DragGestureSignal            dragGestureSignal { get; set; }

    protected override void AddListeners ()
    {
        base.AddListeners();
        dragGestureSignal.AddListener(OnSceneDrag);
    }

    protected override void RemoveListeners()
    {
        // CutCake sets timeScale to 0 and only an accepted swipe restores it. Resetting it here
        // keeps a scene left mid-cut from staying paused.
        Time.timeScale = 1f;
        dragGestureSignal.RemoveListener(OnSceneDrag);
        base.RemoveListeners();
    }
    
    protected override void Start ()
    {
        base.Start ();
        // Marks the guide step as done on entry. EndEvent sets the same flag again.
        if (!GameData.Instance.recordStateModel.GetBool("first_guide_step_003_finished"))
        {
	        GameData.Instance.recordStateModel.SetData("first_guide_step_003_finished", true);            
        }

        InitWedding();

        // FirstFlowFlurry only reports while the first flow is unfinished.
        FirstFlowFlurry("First_Time_Flow_Reached_WeddingCeremony");
    }

    void Update ()
    {
        // The light only needs to follow the cake while the cake is being cut. The cake may
        // already be destroyed late in that stage.
        if (mSceneState != WeddingState.f_CurCake)
        {
            return;
        }

        if (mCakeCtrl == null)
        {
            return;
        }
        m_CakeLight.LookAt(mCakeCtrl.transform.position);
    }

    protected override void PlayEnd()
    {
        EndEvent();

        // Restores the scale that InitWedding set to zero, in case the scene ends before InitAnim
        // restored it.
        m_CharacterManager.MainCharacter.transform.parent.localScale = Vector3.one;

        m_CharacterManager.MainCharacter.Dress.SetObjectEnable(DressCategory.Bouquets, true);
        // A BindRingOnBride object under the bride's hand bone is destroyed, together with the
        // cake, the hand effects and the CakeData reference. This keeps none of them attached to
        // the shared main character or held in CakeData after the scene.
        BindRingOnBride tBindRingOnBride = m_CharacterManager.MainCharacter.Bone.HandBone.GetComponentInChildren<BindRingOnBride>();

        if (tBindRingOnBride != null)
        {
            Destroy(tBindRingOnBride.gameObject);
        }

        if (mCakeCtrl != null)
        {
            Destroy(mCakeCtrl.gameObject);
            mCakeCtrl = null;
        }

        if (mLeftEffect != null)
        {
            Destroy(mLeftEffect);
        }
        if (mRightEffect != null)
        {
            Destroy(mRightEffect);
        }

        CakeData.Instance.Cake = null;
        base.PlayEnd();
    }

    void InitWedding()
    {
        // The bride is the shared main character. She gets the wedding controller with automatic
        // animation switching off, and a shadow that follows her neck bone but not its height.
        mBrideCharacterCtrl = m_CharacterManager.MainCharacter;
        mBrideCharacterCtrl.Animation.SetAnimatorController("wedding_bride_001_animator");
        mBrideCharacterCtrl.Animation.SetAnimationData(new WeddingBrideAnimData());
        mBrideCharacterCtrl.Animation.SwitchAnimation();
        mBrideCharacterCtrl.Animation.SetAutoSwithEnable(false);
        mBrideCharacterCtrl.Shadow.followY = false;
        mBrideCharacterCtrl.Shadow.SetFollowRootTrans(mBrideCharacterCtrl.Bone.Neck.transform);
        mBrideCharacterCtrl.Shadow.RootOffset = Vector3.zero;

        // Scaling the bride's parent to zero hides her during the intro animation. InitAnim sets
        // it back to one.
        m_CharacterManager.MainCharacter.transform.parent.localScale = Vector3.zero;

        // The groom is built under the object tagged wedding_groom_rootbone. If no active object
        // has that tag, FindWithTag returns null and the next line throws.
        mGroomRoot = GameObject.FindWithTag("wedding_groom_rootbone");
        mGroomCharacterCtrl = CCCharacterControl.CreateCharacter(GameCharacterID.Bridgroom,
                                                                 mGroomRoot.transform);
        mGroomCharacterCtrl.Shadow.followY = false;
        mGroomCharacterCtrl.Shadow.SetFollowRootTrans(mGroomCharacterCtrl.Bone.MainBone.transform);
        // The groom and his shadow stay hidden until the animation stages activate them.
        mGroomCharacterCtrl.Shadow.gameObject.SetActive(false);

        List<CCDressItemData> tGroomDressData = m_CharacterManager.GetDressData(GameCharacterID.Bridgroom);
        mGroomCharacterCtrl.Dress.AddDress(tGroomDressData);
        mGroomCharacterCtrl.Dress.AddBasic();
        mGroomCharacterCtrl.Animation.SetAnimatorController("wedding_groom_001_animator");
        mGroomCharacterCtrl.Animation.SetAnimationData(new WeddingGroomAnimData());

        mBrideCharacterCtrl.Animation.SetAutoSwithEnable(false);

        mGroomCharacterCtrl.gameObject.SetActive(false);

        // The flower girl is placed at mGirlStartPos under her tagged root and given dress
        // Dress_005.
        mFlowerGirlRoot = GameObject.FindWithTag("wedding_flowergirl").transform;
        mFlowerGirlRoot.localPosition = mGirlStartPos;
        mFlowerGirlCharacterCtrl = CCCharacterControl.CreateCharacter(GameCharacterID.Flowergirl,
                                                                          mFlowerGirlRoot);
        CCCharacterBoneControl tCharacterBoneControl = mFlowerGirlCharacterCtrl.GetComponentInChildren<CCCharacterBoneControl>();
        mFlowerGirlCharacterCtrl.Shadow.SetFollowRootTrans(tCharacterBoneControl.transform);
        mFlowerGirlCharacterCtrl.Shadow.followY = false;
        mFlowerGirlCharacterCtrl.Animation.SetAnimatorController("wedding_flowergirl_animator");
        mFlowerGirlCharacterCtrl.Animation.SetAnimationData(new WeddingFlowerGirlAnimData());
        mFlowerGirlCharacterCtrl.Animation.SwitchAnimation();
        FlowerGirlScreenControl.AddDress(FlowerGirlDressTypes.Dress_005, mFlowerGirlCharacterCtrl.transform, tCharacterBoneControl.transform);

        InitMuShiAnim();
        InitCake();
        m_Guest.SetActive(false);

        // Intro playback runs as a coroutine, and its end starts the first stage.
        StartCoroutine(InitAnim());

        m_NextScreenBtn.gameObject.SetActive(false);
    }

    IEnumerator InitAnim()
    {
        m_InitAnim.SetActive(true);
        // Unity reports a destroyed object as equal to null, so this loop waits one frame at a
        // time until m_InitAnim has been destroyed.
        while (m_InitAnim != null)
        {
            yield return new WaitForEndOfFrame();
        }

        // The bride is deactivated but her scale is restored, so later stages only need
        // SetActive(true) to show her.
        m_CharacterManager.MainCharacter.SetActive(false);
        m_CharacterManager.MainCharacter.transform.parent.localScale = Vector3.one;
        // First advance, from the enum's zero value to the value one above it.
        ChangeSceneState();
    }

    void InitMuShiAnim()
    {
        string tPath = "wedding_mushi_animator";
        RuntimeAnimatorController tMushiAC = Resources.Load<RuntimeAnimatorController>(tPath);
        // If the controller is missing, the method logs it and returns before hiding the
        // animator's object.
        if (tMushiAC == null)
        {
            Debug.LogError("RuntimeAnimatorController is null : " + tPath);
            return;
        }
        m_MushiAnim.runtimeAnimatorController = tMushiAC;
        m_MushiAnim.gameObject.SetActive(false);
    }

    void InitCake()
    {
        // A cake already held in CakeData is reused and shown. Otherwise a new cake is loaded and
        // given a random shape, frosting and topper.
        if (CakeData.Instance.Cake != null)
        {
            mCakeCtrl = CakeData.Instance.Cake;
            mCakeCtrl.gameObject.SetActive(true);
        }
        else
        {
            mCakeCtrl = CCLoad.Load<CakeControl>("SceneCakeControl", m_3DModelParent);
            mCakeCtrl.InitLayerTexture();
            mCakeCtrl.SetAutoRotateEnable(false);
            mCakeCtrl.RemoveDragEvent();
            mCakeCtrl.SetShape(CakeData.Instance.GetRandomIndex(CakeCategory.Shape));
            mCakeCtrl.SetColor(CakeData.Instance.GetRandomIndex(CakeCategory.Frosting));
            mCakeCtrl.SetTopper(CakeData.Instance.GetRandomIndex(CakeCategory.Topper));
            mCakeCtrl.CleanAsset();
        }

        // Whichever cake is used is placed at one fixed world position and scaled to 0.65.
        mCakeCtrl.transform.position = new Vector3(3.753852f, 0.75f, -3.7864f);
        mCakeShap = mCakeCtrl.ShapeIndex;
        mCakeCtrl.transform.localScale = Vector3.one * 0.65f;
        // Shape indices 1 and 4 to 8 turn the cake to a Y angle of -60 degrees; any other index
        // turns it to -80. For example, index 4 gives euler angles (0, -60, 0) and index 2 gives
        // (0, -80, 0).
        switch (mCakeShap)
        {
            case 1:
            case 4:
            case 5:
            case 6:
            case 7:
            case 8:
                mCakeCtrl.transform.eulerAngles = Vector3.down * 60f;
                break;
            default:
                mCakeCtrl.transform.eulerAngles = Vector3.down * 80f;
                break;
        }
    }

	protected override void OnButtonClick(CCButton button)
	{
		// Only Next_Screen is handled here; every other button goes to the base class.
		switch (button.ButtonID)
        {
            case GameButtonID.Next_Screen:
                ChangeSceneState();
            break;
            default:
                base.OnButtonClick(button);
            break;
		}
	}

    void ChangeSceneState()
    {
        // Unused assets are unloaded and a garbage collection forced before each stage change.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();

        // Stages follow enum order: from d_RingSelect this yields e_Animation2. Any value above
        // h_Scoring means the ceremony is over.
        int tCurSceneState = (int)mSceneState + 1;
        if (tCurSceneState > (int)WeddingState.h_Scoring)
        {
            // The static WeddingScorePopup.hadClickVBtn flag chooses cake design over the map, and
            // is cleared after use.
            if(WeddingScorePopup.hadClickVBtn)
            {
                CCBehavior.SetSceneState(SceneEnterEventType.From_WeddingScorePopUp_Click, GameSceneID.Cakedesign);
                GameMainController.EnterScene(GameSceneID.Cakedesign);
                WeddingScorePopup.hadClickVBtn = false;
            }
            else
            {
                CCBehavior.SetSceneState(SceneEnterEventType.From_WeddingScorePopUp_Click, GameSceneID.Map);
                GameMainController.EnterScene(GameSceneID.Map);
            }
        }
        else
        {
            // The curtain coroutine runs on every stage change, before the new stage starts.
            StartCoroutine(WeddingCurtainControl.Play());
            mSceneState = (WeddingState)tCurSceneState;
            switch (mSceneState)
            {
                case WeddingState.a_VenueDesign:
                    InitScreenVenueDesign();
                break;
                case WeddingState.b_FlowerGirlDU:
                    FirstFlowFlurry("First_Time_Flow_WeddingCeremony_Completed_wedding_design");
                    FirstFlowFlurry("First_Time_Flow_WeddingCeremony_reached_girl_screen");
                    InitFlowerGirl();
                break;

                case WeddingState.c_Animation1:
                    FirstFlowFlurry("First_Time_Flow_WeddingCeremony_reached_wedding_animation");
                    StartCoroutine(InitAnimation1());
                    break;

                case WeddingState.d_RingSelect:
                    FirstFlowFlurry("First_Time_Flow_WeddingCeremony_reached_ring_selection");
                    StartCoroutine(InitSelectRing());
                    break;
                case WeddingState.e_Animation2:
                    FirstFlowFlurry("First_Time_Flow_WeddingCeremony_completed_ring_selection");
                    StartCoroutine(InitAnimation2());
                    break;

                case WeddingState.f_CurCake:
                    StartCoroutine(InitCate());
                break;
                
                // g_Snapshot advances straight away by a recursive call, so the flow goes on to
                // h_Scoring without stopping at this stage.
                case WeddingState.g_Snapshot:
                    ChangeSceneState();
                break;

                // Scoring shows the score popup. DelateAllSnapShot then waits for it to close and
                // advances past h_Scoring, which leaves the scene.
                case WeddingState.h_Scoring:
                    CCSound.Play("1.01");
                    m_MainController.ShowPopup(WeddingScorePopup.Prefab);
                    StartCoroutine(DelateAllSnapShot());
                    break;
            }
        }
    }

    IEnumerator DelateAllSnapShot()
    {
        // Clears the wedding book's finished flag before its snapshot files are removed.
        WeddingBookPopup.HadSceneFinished = false;
        string tPath = string.Empty;
        // For every GameSceneID value, the wedding book snapshot file at its read path is deleted.
        // Files that do not exist are skipped.
        foreach (GameSceneID tID in System.Enum.GetValues(typeof(GameSceneID)))
        {
            tPath = CharacterSnapshotControl.WeddingBookSnapPath(tID, SnapShotPathModel.Read);
            if(File.Exists(tPath))
            {
                File.Delete(tPath);
            }
        }

        // Polls once per frame until no popup is showing, then advances. Because the state is
        // h_Scoring, that call leaves the scene.
        while (m_MainController.isPopupShowing)
        {
            yield return new WaitForEndOfFrame();
        }

        ChangeSceneState();
    }

    void InitScreenVenueDesign()
    {
        m_NextScreenBtn.gameObject.SetActive(false);
        // Loads the venue design screen under the UI camera and shares the flower girl with it.
        // The screen's next button advances the stage.
        VenueScreenControl tVenueScreenControl = CCLoad.LoadResource<VenueScreenControl>(VenueScreenControl.ControlPrefabs, GameMainController.UICamera.transform, true);
        tVenueScreenControl.flowerGirlCtrl = mFlowerGirlCharacterCtrl;
        tVenueScreenControl.OnNextScreenBtnClick = ChangeSceneState;
    }

    void InitFlowerGirl()
    {
        m_NextScreenBtn.gameObject.SetActive(false);
        // Kept in a field because InitAnimation1 later sets startPlay on it. This stage must
        // therefore run before c_Animation1.
        mFlowerGirlScreenControl = CCLoad.LoadResource<FlowerGirlScreenControl>(FlowerGirlScreenControl.ControlPrefabs, GameMainController.UICamera.transform, true);
        mFlowerGirlScreenControl.flowerGirlCtrl = mFlowerGirlCharacterCtrl;
        mFlowerGirlScreenControl.OnNextScreenBtnClick = ChangeSceneState;
    }

    IEnumerator InitAnimation1()
    {
        m_CharacterManager.MainCharacter.SetActive(true);
        mGroomCharacterCtrl.gameObject.SetActive(true);
        mGroomCharacterCtrl.Shadow.gameObject.SetActive(true);
        m_MushiAnim.gameObject.SetActive(true);

        m_Guest.SetActive(true);

        mBrideCharacterCtrl.Animation.PlayAnimation(new CCAnimationData("wedding_camera02", string.Empty, WrapMode.Once));
        mGroomCharacterCtrl.Animation.PlayAnimation(new CCAnimationData("wedding_camera01", string.Empty, WrapMode.Once));
        mFlowerGirlRoot.transform.localEulerAngles = Vector3.up * 180f;
        // Each guest's look coroutine is started here and its handle kept, so all can be stopped
        // when the stage ends.
        GuestLookAtBride[] tGuestCtrls = m_Guest.GetComponentsInChildren<GuestLookAtBride>();
        List<Coroutine> tGuestLooks = new List<Coroutine>();
        foreach (GuestLookAtBride tCtrl in tGuestCtrls)
        {
            tGuestLooks.Add(StartCoroutine(tCtrl.Play()));
        }

        // From here on, each shot object is activated and the coroutine waits until that object is
        // destroyed.
        m_CameraLookGirl.SetActive(true);

        while (m_CameraLookGirl != null)
        {
            yield return new WaitForEndOfFrame();
        }

        m_CameraGroomSmall.SetActive(true);

        while (m_CameraGroomSmall != null)
        {
            yield return new WaitForEndOfFrame();
        }

        // The flower girl screen starts playing only after both camera shots, and the flower girl
        // turns back to face forward.
        mFlowerGirlScreenControl.startPlay = true;
        mFlowerGirlRoot.transform.localEulerAngles = Vector3.zero;
        m_02.SetActive(true);

        while (m_02 != null)
        {
            yield return new WaitForEndOfFrame();
        }

        mGroomCharacterCtrl.gameObject.SetActive(true);
        m_03.SetActive(true);

        while (m_03 != null)
        {
            yield return new WaitForEndOfFrame();
        }

        m_01.SetActive(true);
        while (m_01 != null)
        {
            yield return new WaitForEndOfFrame();
        }

        m_CharacterManager.MainCharacter.SetActive(true);

        mBrideCharacterCtrl.Animation.PlayAnimation(new CCAnimationData("wedding_camera04", string.Empty, WrapMode.Once));
        m_04.SetActive(true);


        while (m_04 != null)
        {
            yield return new WaitForEndOfFrame();
        }

        mBrideCharacterCtrl.Animation.PlayAnimation(new CCAnimationData("wedding_camera05", string.Empty, WrapMode.Once));
        mGroomCharacterCtrl.Animation.PlayAnimation(new CCAnimationData("wedding_camera05", string.Empty, WrapMode.Once));

        m_MushiAnim.gameObject.transform.position = Vector3.zero;
        m_MushiAnim.Play("wedding_camera05");
        m_05.SetActive(true);

        WeddingMainCameraControl tCameraCtrl = m_05.GetComponent<WeddingMainCameraControl>();

        // The rose effect appears after 40 percent of the bride's clip; for a 5 second clip that
        // is 2 seconds. The coroutine then still waits for m_05 to be destroyed.
        float tTime = mBrideCharacterCtrl.Animation.GetAnimatinClipLength(new CCAnimationData("wedding_camera05", string.Empty, WrapMode.Once));
        yield return new WaitForSeconds(tTime * 0.4f);
        GameObject tRoseDownEffect = CCLoad.LoadGameObject("Particle_RoseDown", Vector3.up * 3f); 

        while (m_05 != null)
        {
            yield return new WaitForEndOfFrame();
        }

        // Stops the guest look coroutines started above before the next stage begins.
        foreach (Coroutine tLook in tGuestLooks)
        {
            StopCoroutine(tLook);
        }

        ChangeSceneState();
    }

    IEnumerator InitSelectRing()
    {
        // Hides the bouquet for the ring stage. PlayEnd shows it again.
        m_CharacterManager.MainCharacter.Dress.SetObjectEnable(DressCategory.Bouquets, false);
        m_CharacterManager.MainCharacter.SetActive(true);
        mGroomCharacterCtrl.gameObject.SetActive(true);
        m_MushiAnim.gameObject.SetActive(true);

        mBrideCharacterCtrl.Animation.PlayAnimation(new CCAnimationData("taojiezhi", string.Empty, WrapMode.Once));
        m_MushiAnim.Play("taojiezhi");
        m_TaoJieZhi.SetActive(true);
        mGroomCharacterCtrl.Animation.PlayAnimation(new CCAnimationData("taojiezhi_001", string.Empty, WrapMode.Once));

        // Loads the ring selection screen. Its next button calls SelectedRing, which advances the
        // stage, so this coroutine itself never calls ChangeSceneState.
        SelectRingScreenControl tCtrl = CCLoad.LoadResource<SelectRingScreenControl>(SelectRingScreenControl.ControlPrefabs, GameMainController.UICamera.transform, true);
        tCtrl.OnNextScreenBtnClick = SelectedRing;

        // Waits the length of taojiezhi_001. It then gives the screen the groom's hand bone and
        // the length of taojiezhi_002, and plays that clip.
        yield return new WaitForSeconds(mGroomCharacterCtrl.Animation.GetAnimatinClipLength(new CCAnimationData("taojiezhi_001", string.Empty, WrapMode.Once)));

        Transform tBone = mGroomCharacterCtrl.Bone.HandBone.transform;
        float tTime002 = mGroomCharacterCtrl.Animation.GetAnimatinClipLength(new CCAnimationData("taojiezhi_002", string.Empty, WrapMode.Once));
        StartCoroutine(tCtrl.InitUI(tBone, tTime002));

        mGroomCharacterCtrl.Animation.PlayAnimation(new CCAnimationData("taojiezhi_002", string.Empty, WrapMode.Once));
    }

    void SelectedRing()
    {
        // The screen's callback takes no coroutine, so this wrapper starts one.
        StartCoroutine(SelectedRingIe());
    }

    IEnumerator SelectedRingIe()
    {
        m_CharacterManager.MainCharacter.SetActive(true);
        mGroomCharacterCtrl.gameObject.SetActive(true);

        mBrideCharacterCtrl.Animation.PlayAnimation(new CCAnimationData("wedding_camera014_01daijiezhi", "2.19", WrapMode.Once));
        mGroomCharacterCtrl.Animation.PlayAnimation(new CCAnimationData("wedding_camera014_01daijiezhi", string.Empty, WrapMode.Once));
        float tTime = mBrideCharacterCtrl.Animation.GetAnimatinClipLength(new CCAnimationData("wedding_camera014_01daijiezhi", string.Empty, WrapMode.Once));

        m_WearRing.SetActive(true);
        // Waits the full length of the bride's clip, then switches the background music and
        // advances.
        yield return new WaitForSeconds(tTime);
        CCSound.PlayBgMusic("wedding_ceremony");
        ChangeSceneState();
    }

    IEnumerator InitAnimation2()
    {
		m_CharacterManager.MainCharacter.SetActive(true);
        mGroomCharacterCtrl.gameObject.SetActive(true);

        mBrideCharacterCtrl.Animation.PlayAnimation(new CCAnimationData("kiss", string.Empty, WrapMode.Once));
        mGroomCharacterCtrl.Animation.PlayAnimation(new CCAnimationData("kiss", string.Empty, WrapMode.Once));

        m_Kiss.SetActive(true);

        float tTime = mBrideCharacterCtrl.Animation.GetAnimatinClipLength(new CCAnimationData("kiss", string.Empty, WrapMode.Once));

        // The rose particle is parented to the main camera with a fixed local offset, rotation and
        // scale. It is destroyed once m_Kiss is gone.
        GameObject tRose = CCLoad.LoadGameObject("RosePartile", Camera.main.transform, true);
        tRose.transform.localPosition = new Vector3(0.013f, -0.845f, 0.254f);
        tRose.transform.localEulerAngles = new Vector3(-64f, 0f, 0f);
        tRose.transform.localScale = new Vector3(1f, 0.27f, 1f);
        // Waits one frame before polling m_Kiss.
        yield return new WaitForEndOfFrame();
        while (m_Kiss != null)
        {
            yield return new WaitForEndOfFrame();
        }
        Destroy(tRose);
        ChangeSceneState();
    }

    IEnumerator InitCate()
    {
        mGroomCharacterCtrl.gameObject.SetActive(true);
        m_CharacterManager.MainCharacter.SetActive(true);

        // The cake part uses a second pair of controllers for bride and groom.
        mBrideCharacterCtrl.Animation.SetAnimatorController("wedding_bride_002_animator");
        mGroomCharacterCtrl.Animation.SetAnimatorController("wedding_groom_002_animator");

        m_MushiAnim.gameObject.SetActive(false);
        // The animator object is destroyed here; later stages do not use it.
        Destroy(m_MushiAnim.gameObject);

        Resources.UnloadUnusedAssets();

        // The camera is placed by hand for the walk to the cake, and the coroutine waits out the
        // bride's clip.
        Camera.main.transform.localPosition = new Vector3(5.18f, 1.91f, -2.69f);
        Camera.main.transform.localEulerAngles = new Vector3(20.5f, -122f, 0f);

        mGroomCharacterCtrl.Animation.PlayAnimation(new CCAnimationData("wedding_gotocake", string.Empty, WrapMode.Once));
        mBrideCharacterCtrl.Animation.PlayAnimation(new CCAnimationData("wedding_gotocake", string.Empty, WrapMode.Once));
        float tTime = mBrideCharacterCtrl.Animation.GetAnimatinClipLength(new CCAnimationData("wedding_gotocake", string.Empty, WrapMode.Once));
        yield return new WaitForSeconds(tTime);

        // The field of view is saved here, narrowed to 21 while cutting, and restored after the
        // piece moves.
        float tCameraFieldOfView = Camera.main.fieldOfView;

        Camera.main.transform.localPosition = new Vector3(3.47f, 2.31f, -3.8f);
        Camera.main.transform.localEulerAngles = new Vector3(78.97f, 90.5f, 0f);


        Camera.main.fieldOfView = 21f;

        CCLoad.LoadGameObject("cutcake", Vector3.zero);
        mGroomCharacterCtrl.Animation.PlayAnimation(new CCAnimationData("wedding_cutthecake", string.Empty, WrapMode.Once));
        mBrideCharacterCtrl.Animation.PlayAnimation(new CCAnimationData("wedding_cutthecake", "2.13", WrapMode.Once));
        tTime = mBrideCharacterCtrl.Animation.GetAnimatinClipLength(new CCAnimationData("wedding_cutthecake", string.Empty, WrapMode.Once));
        // After 10 percent of the cutting clip, the first swipe is requested.
        yield return new WaitForSeconds(tTime * 0.1f);

        // The piece is looked up before any cut, and it later takes the second-cut rotation.
        CakePiectTag tCakePiectTag = mCakeCtrl.GetComponentInChildren<CakePiectTag>();
        CutCake();

        // WaitForEndOfFrame still resumes while timeScale is 0, so this loop keeps polling during
        // the pause. A WaitForSeconds would not elapse until time resumed.
        while (mLeftCutFinish == false)
        {
            yield return new WaitForEndOfFrame();
        }

        // The piece's Y angle of -2.5 is prepared now but applied only after the half-clip wait,
        // just before the second swipe is requested.
        Vector3 tAngle = tCakePiectTag.transform.localEulerAngles;
        tAngle.y = -2.5f;
        CCSound.Play("4.02");
        yield return new WaitForSeconds(tTime * 0.5f);
        FirstFlowFlurry("First_Time_Flow_WeddingCeremony_cut_cake_1");
        tCakePiectTag.transform.localEulerAngles = tAngle;
        CutCake();

        while (mCustomeCutCakeFinish == false)
        {
            yield return new WaitForEndOfFrame();
        }
        CCSound.Play("4.02");
        yield return new WaitForSeconds(tTime * 0.5f);
        FirstFlowFlurry("First_Time_Flow_WeddingCeremony_cut_cake_2");
        GameObject tCakePiect = null;
        // The piece moves linearly for one second to a local position chosen by the same shape
        // grouping as InitCake. Indices 1 and 4 to 8 give x = -0.12; other indices give x = 0.
        if (tCakePiectTag != null)
        {
            tCakePiect = tCakePiectTag.gameObject;
            if (tCakePiect != null)
            {
                float tPiectTime = 1f;
                Vector3 tCakePiectPos;
                switch (mCakeShap)
                {
                    case 1:
                    case 4:
                    case 5:
                    case 6:
                    case 7:
                    case 8:
                        tCakePiectPos = new Vector3(-0.12f, -0.3f, 0.4f);
                        break;
                    default:
                        tCakePiectPos = new Vector3(0, -0.3f, 0.4f);
                        break;
                }
                CCAction.MoveLocal(tCakePiect, tCakePiectPos, tPiectTime, LeanTweenType.linear);
                yield return new WaitForSeconds(tPiectTime);
            }
        }


        Camera.main.fieldOfView = tCameraFieldOfView;

        Camera.main.transform.localPosition = new Vector3(5.517144f, 1.478213f, -3.761714f);
        Camera.main.transform.localEulerAngles = new Vector3(1.500132f, -87.99997f, 0f);

        // The cut piece is bound to the eat cake object for the eating clip, and a snapshot screen
        // is opened during that clip.
        WeddingBindCake tEatCake = CCLoad.LoadResource<WeddingBindCake>("eatcake", Vector3.zero);
        tEatCake.BindCake(tCakePiect);
        mGroomCharacterCtrl.Animation.PlayAnimation(new CCAnimationData("wedding_eatcake", string.Empty, WrapMode.Once));
        mBrideCharacterCtrl.Animation.PlayAnimation(new CCAnimationData("wedding_eatcake", "2.14", WrapMode.Once));

        tTime = mBrideCharacterCtrl.Animation.GetAnimatinClipLength(new CCAnimationData("wedding_eatcake", string.Empty, WrapMode.Once));

        Snapshot("eatCake");

        yield return new WaitForSeconds(tTime);

        // After eating, the snapshot screen, the eat cake object, the CakeData reference and the
        // cake itself are removed.
        DelateSnapshot();
        tEatCake.DelateEatCake();
        tEatCake.gameObject.SetActive(false);
        Destroy(tEatCake.gameObject);
        if (CakeData.Instance.Cake != null)
        {
            CakeData.Instance.Cake = null;
        }
        if (mCakeCtrl != null)
        {
            Destroy(mCakeCtrl.gameObject);
            mCakeCtrl = null;
        }
        Resources.UnloadUnusedAssets();

        // One effect is attached to each of the bride's hands for the dance.
        mLeftEffect = CCLoad.LoadGameObject("hand_follow_effect", mBrideCharacterCtrl.Bone.HandBone.transform, true);
        mRightEffect = CCLoad.LoadGameObject("hand_follow_effect", mBrideCharacterCtrl.Bone.rightHand.transform, true);

        mBrideCharacterCtrl.Animation.PlayAnimation(new CCAnimationData("wedding_dance", "2.20", WrapMode.Once));
        mGroomCharacterCtrl.Animation.PlayAnimation(new CCAnimationData("wedding_dance", string.Empty, WrapMode.Once));

        m_Dance.SetActive(true);

        tTime = mBrideCharacterCtrl.Animation.GetAnimatinClipLength(new CCAnimationData("wedding_dance", string.Empty, WrapMode.Once));

        Snapshot("Dance");

        // The waits add up to the whole dance clip: 0.2 + 0.3 + 0.2 + 0.2 + 0.1 = 1.0. For a 10
        // second clip, fireworks come at 2 s, flower effects at 5, 7 and 9 s, and cleanup at 10 s.
        yield return new WaitForSeconds(tTime * 0.2f);

        CCLoad.LoadGameObject("particle_fireworks", new Vector3(0f, 4f, -5f));

        yield return new WaitForSeconds(tTime * 0.3f);

        CCLoad.LoadGameObject("character_flower_effect_01", Vector3.zero);

        yield return new WaitForSeconds(tTime * 0.2f);

        CCLoad.LoadGameObject("character_flower_effect_01", Vector3.zero);

        yield return new WaitForSeconds(tTime * 0.2f);

        CCLoad.LoadGameObject("character_flower_effect_01", Vector3.zero);

        yield return new WaitForSeconds(tTime * 0.1f);
        DelateSnapshot();
        Destroy(mLeftEffect);
        Destroy(mRightEffect);

        mBrideCharacterCtrl.Animation.PlayAnimation(new CCAnimationData("yongbao", string.Empty, WrapMode.Once));
        mGroomCharacterCtrl.Animation.PlayAnimation(new CCAnimationData("yongbao", string.Empty, WrapMode.Once));

        CCSound.Play("4.07");

        m_Hug.SetActive(true);

        tTime = mBrideCharacterCtrl.Animation.GetAnimatinClipLength(new CCAnimationData("yongbao", string.Empty, WrapMode.Once));

        Snapshot("Hug");

        // Hearts appear at 20 percent of the hug clip. The coroutine then waits out the remaining
        // 80 percent plus one more second.
        yield return new WaitForSeconds(tTime * 0.2f);

        CCLoad.LoadGameObject("particle_heart_01", new Vector3(0f, 1.417f, 1.767f));
        CCLoad.LoadGameObject("particle_heart_02", new Vector3(0f, 1.417f, 1.767f));

        yield return new WaitForSeconds(tTime * 0.8f);

        yield return new WaitForSeconds(1f);

        DelateSnapshot();

        // Advances to g_Snapshot, which passes straight on to h_Scoring.
        ChangeSceneState();
    }

    void CutCake()
    {
        // Pausing time freezes scaled animation until CheckCut accepts a swipe. The guide shown
        // depends on whether the first cut is done.
        Time.timeScale = 0f;
        mIsCustomeCutingCake = true;
        if (mLeftCutFinish == false)
        {
            m_LeftArrowGuide.PlayStart();
        }
        else
        {
            m_RightArrowGuide.PlayStart();
        }
    }

    void OnSceneDrag(DragGesture pDragGesture)
    {
        // Drags are ignored unless a cut is awaited.
        if (mIsCustomeCutingCake == false)
        {
            return;
        }
        switch (pDragGesture.Phase)
        {
            case ContinuousGesturePhase.Started:
                // Uses Input.mousePosition, not the gesture's own position, converted to UI camera
                // viewport coordinates.
                mCutStartPos = GameMainController.UICamera.ScreenToViewportPoint(Input.mousePosition);
                break;
            case ContinuousGesturePhase.Ended:
                mCutEndPos = GameMainController.UICamera.ScreenToViewportPoint(Input.mousePosition);
                CheckCut();
                break;
        }
    }

    void CheckCut()
    {
        // The start point must lie within 0.4 to 0.6 on both axes, checked by clamping. For x =
        // 0.65, Clamp gives 0.6, the difference 0.05 is above 0, and the swipe is rejected.
        if (Mathf.Abs(Mathf.Clamp(mCutStartPos.x, 0.4f, 0.6f) - mCutStartPos.x) > 0)
        {
            return;
        }

        if (Mathf.Abs(Mathf.Clamp(mCutStartPos.y, 0.4f, 0.6f) - mCutStartPos.y) > 0)
        {
            return;
        }

        // The first cut must end with x from 0.2 to 0.5 and y from 0 to 0.3. For example, start
        // (0.5, 0.5) and end (0.3, 0.1) is accepted; an end x of 0.6 is not.
        if (mLeftCutFinish == false)
        {
            if (Mathf.Abs(Mathf.Clamp(mCutEndPos.x, 0.2f, 0.5f) - mCutEndPos.x) > 0)
            {
                return;
            }

            if (Mathf.Abs(Mathf.Clamp(mCutEndPos.y, 0f, 0.3f) - mCutEndPos.y) > 0)
            {
                return;
            }
            mLeftCutFinish = true;
            mIsCustomeCutingCake = false;
            m_LeftArrowGuide.PlayEnd();
        }
        else
        {
            // The second cut must end on the right side, with x from 0.5 to 0.8 and the same low y
            // band.
            if (Mathf.Abs(Mathf.Clamp(mCutEndPos.x, 0.5f, 0.8f) - mCutEndPos.x) > 0)
            {
                return;
            }

            if (Mathf.Abs(Mathf.Clamp(mCutEndPos.y, 0f, 0.3f) - mCutEndPos.y) > 0)
            {
                return;
            }
            mIsCustomeCutingCake = false;
            mCustomeCutCakeFinish = true;
            m_RightArrowGuide.PlayEnd();
        }
        // Time resumes only on an accepted swipe. A rejected swipe returns early, leaving time
        // paused and the guide playing for another try.
        Time.timeScale = 1f;
    }

    void Snapshot(string pShotname)
    {
        // Any current snapshot screen is destroyed first, so a new shot always replaces the old
        // one.
        DelateSnapshot();
        mWeddingShotScreenControl = CCLoad.LoadResource<WeddingShotScreenControl>(WeddingShotScreenControl.ControlPrefabs, GameMainController.UICamera.transform, true);
        mWeddingShotScreenControl.shotName = pShotname;
    }

    void DelateSnapshot()
    {
        if (mWeddingShotScreenControl != null)
        {
            // On destroying the screen, the field is cleared, unused assets are unloaded and a
            // collection is forced.
            if (mWeddingShotScreenControl.gameObject != null)
            {
                Destroy(mWeddingShotScreenControl.gameObject);
                mWeddingShotScreenControl = null;
                Resources.UnloadUnusedAssets();
                System.GC.Collect();
            }
        }
    }

    void FirstFlowFlurry(string pEvent)
    {
        // Once the first flow is finished, no events are reported.
        if (CCBehavior.FirstFlowFinished)
        {
            return;
        }

        CCFlurry.Count(pEvent);
    }

    void OnApplicationQuit()
    {
        // Quitting runs the same end bookkeeping as PlayEnd.
        EndEvent();
    }

    void EndEvent()
    {
        // Saves the daily lock time, marks the first flow finished and sets the guide step flag.
        // Each flag is only written if not already set.
        DailySceneLockData.Instance.SaveTime();
        if (CCBehavior.FirstFlowFinished == false)
        {
            CCBehavior.FirstFlowFinished = true;
        }

        if (!GameData.Instance.recordStateModel.GetBool("first_guide_step_003_finished"))
        {
            GameData.Instance.recordStateModel.SetData("first_guide_step_003_finished", true);    
        }
    }

    protected override bool OnBackButtonPress()
    {
        // While a snapshot is being taken, back finishes the shot and consumes the press.
        // Otherwise the base class handles it.
        if (mWeddingShotScreenControl != null && mWeddingShotScreenControl.isShoting == true)
        {
            mWeddingShotScreenControl.Finish();
            return true;
        }
        return base.OnBackButtonPress();
    }
}
