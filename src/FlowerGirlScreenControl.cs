/*
 * Drives the flower-girl dress-up step of the wedding flow. On init the UI panel is parked at
 * local X 310; one frame later the girl's bones and animation control are cached, the camera moves
 * into place, the panel slides in and the dress buttons are wired. Picking a dress deselects the
 * other buttons, swaps the single shared dress instance onto the girl's skeleton, replays a pose
 * and enables the next button. Pressing next slides the panel out, runs the curtain and waits for
 * startPlay. It then plays two camera clips with a basket and timed flower effects, and destroys
 * the screen.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FlowerGirlScreenControl : WeddingScreenBaseControl
{
    public static string ControlPrefabs = "Canvas_FollowGirl";

    public CCCharacterControl flowerGirlCtrl { get; set; }

    [SerializeField]
    private WeddingNextScreenButton m_NextScreen;

    /// <summary>
    /// Local X of the hidden panel. mAnimEndPos is never assigned, so the panel slides in to local
    /// X 0.
    /// </summary>
    float mAnimStartPos = 310;

    float mAnimEndPos;

    float mAnimTime = 0.7f;

    /// <summary>
    /// NextScreenButtonClick polls this every frame after the curtain starts and does not continue
    /// until it becomes true.
    /// </summary>
    public bool startPlay = false;

    Vector3 mMainCameraPos = new Vector3(0f, 0.7f, 13f);
    Vector3 mMainCameraAngle = new Vector3(5f, -180f, 0f);

    Transform mFlowerGirlRoot;
    CCCharacterAnimation mGirlAnimCtrl;

    Vector3 mGirlStartPos = new Vector3(-3f, 0f, 9.5f);
    Vector3 mGirlMiddlePos = new Vector3(0f, 0f, 9.5f);
    Vector3 mGirlEndPos = new Vector3(0f, 0f, 3f);

    Transform mFlowerGirlRootBone;
    Transform mFirlRightHand;

    FlowerGirlDressItemButton[] mDressItems;

    protected override void AddListeners()
    {
        base.AddListeners();
    }

    GameObject mLastDress;

    /// <summary>
    /// Static so that the static AddDress can find and replace the previous dress; one dress is
    /// shared across all instances.
    /// </summary>
    static GameObject lastFlowerGirlDress;

    protected override void RemoveListeners()
    {
        if (lastFlowerGirlDress != null)
        {
            Destroy(lastFlowerGirlDress);
        }

        lastFlowerGirlDress = null;

        base.RemoveListeners();
    }

    protected override void InitControl()
    {
        base.InitControl();
        CCPosition.SetLocal_X(m_ScreenRoot.transform, mAnimStartPos);
        // Requires an object tagged "wedding_flowergirl" in the scene; otherwise reading
        // .transform throws.
        mFlowerGirlRoot = GameObject.FindWithTag("wedding_flowergirl").transform;

        StartCoroutine(InitGirl());
    }

    IEnumerator InitGirl()
    {
        // flowerGirlCtrl is read only after this wait, so it must be assigned by the end of the
        // current frame.
        yield return new WaitForEndOfFrame();
        
        CCCharacterBoneControl tBone = flowerGirlCtrl.GetComponentInChildren<CCCharacterBoneControl>();
        mFlowerGirlRootBone = tBone.transform;
        mFirlRightHand = tBone.rightHand.transform;

        mGirlAnimCtrl = flowerGirlCtrl.Animation;

        CCAction.MoveLocal(Camera.main.gameObject, mMainCameraPos, mAnimTime, LeanTweenType.linear);
        CCAction.RotateTo(Camera.main.gameObject, mMainCameraAngle, mAnimTime, LeanTweenType.linear);

        InitUI();

        InitDressItem();
    }

    void InitUI()
    {
        CCAction.MoveLocalX(m_ScreenRoot, mAnimEndPos, mAnimTime, LeanTweenType.easeOutQuad);
    }

    protected override IEnumerator NextScreenButtonClick()
    {
        // Stops any panel tween still running, slides the panel back out and waits the same 0.7 s
        // before continuing.
        CCAction.Stop(m_ScreenRoot);
        CCAction.MoveLocalX(m_ScreenRoot, mAnimStartPos, mAnimTime, LeanTweenType.easeOutQuad);
        yield return new WaitForSeconds(mAnimTime);

        mGirlAnimCtrl.SetAutoSwithEnable(false);

        StartCoroutine(WeddingCurtainControl.Play());
        OnNextScreenBtnClick();

        while (!startPlay)
        {
            yield return new WaitForEndOfFrame();
        }

        // Resets the girl's root to its parent's origin before the scripted clips play.
        mFlowerGirlRoot.localPosition = Vector3.zero;

        StartCoroutine(BindBasket());

        // Effect times are fractions of the wedding_camera02 length: for a 10 s clip they fire at
        // 2 s and 7 s.
        StartCoroutine(PlayFlowerEffet(mGirlAnimCtrl.GetAnimationClip("wedding_camera02").length * 0.2f));
        StartCoroutine(PlayFlowerEffet(mGirlAnimCtrl.GetAnimationClip("wedding_camera02").length * 0.7f));
        yield return mGirlAnimCtrl.StartPlay(new CCAnimationData("wedding_camera02", string.Empty, WrapMode.Once));
        StartCoroutine(WeddingCurtainControl.Play());
        // Also scaled by the wedding_camera02 length, although it runs alongside wedding_camera03:
        // for a 10 s clip it fires 4.5 s in.
        StartCoroutine(PlayFlowerEffet(mGirlAnimCtrl.GetAnimationClip("wedding_camera02").length * 0.45f, true));
        yield return mGirlAnimCtrl.StartPlay(new CCAnimationData("wedding_camera03", "2.12", WrapMode.Once));
       
        yield return new WaitForEndOfFrame();
        mFlowerGirlRoot.localEulerAngles = Vector3.zero;
        // The short delay lets this frame end; destruction then triggers OnDestroy, which removes
        // the girl and frees assets.
        Destroy(gameObject, 0.1f);
    }

    protected override void OnDestroy()
    {
        // Destroys the girl's object, then unloads unreferenced assets and forces a garbage
        // collection.
        Destroy(flowerGirlCtrl.gameObject);
        base.OnDestroy();
        Resources.UnloadUnusedAssets();
        GC.Collect();
    }

    /// <summary>
    /// Spawns the basket at the origin and waits for its own animation to finish. It then parents
    /// the basket to the hand bone and, one frame later, applies a fixed local offset and rotation.
    /// </summary>
    IEnumerator BindBasket()
    {
        GameObject tGo = CCLoad.LoadGameObject("flowergirl_hualan", Vector3.zero);
        Animation tAnim = tGo.GetComponentInChildren<Animation>();

        while(tAnim.isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }

        tGo.transform.SetParent(flowerGirlCtrl.Bone.HandBone.transform);
        yield return new WaitForEndOfFrame();
        tGo.transform.localPosition = new Vector3(-5.514201f, -3.405649f, 7.414601f);
        tGo.transform.localEulerAngles = new Vector3(-22.61511f, 143.2962f, -157.598f);
    }

    IEnumerator PlayFlowerEffet(float tTime, bool pSecondEffect = false)
    {
        yield return new WaitForSeconds(tTime);
        CCSound.Play("4.01");

        if (!pSecondEffect)
        {
            // Uses the hand's world position at the moment the delay ends, so the effect follows
            // wherever the animation has moved the hand.
            CCLoad.LoadGameObject("WeddingFlowerEffect", mFirlRightHand.transform.position);
        }
        else
        {
            CCLoad.LoadGameObject("WeddingFlowerEffect1", mFirlRightHand.transform.position);
        }
    }

    void InitDressItem()
    {
        // Collects the dress buttons among active children; each gets this screen's handler as its
        // click callback.
        mDressItems = transform.GetComponentsInChildren<FlowerGirlDressItemButton>();

        foreach (FlowerGirlDressItemButton itemButton in mDressItems)
        {
            itemButton.onClick = OnDressItemClick;
        }
    }

    void OnDressItemClick(CCButton pButton)
    {
        FlowerGirlDressItemButton tItemButton = (FlowerGirlDressItemButton)pButton;

        // Compares by type, so a button sharing the clicked button's type keeps its selection.
        foreach (FlowerGirlDressItemButton itemButton in mDressItems)
        {
            if (itemButton.selectState == true && itemButton.type != tItemButton.type)
            {
                itemButton.selectState = false;
            }
        }

        FlowerGirlDressTypes tDressType = tItemButton.type;

        AddDress(tDressType, flowerGirlCtrl.transform, mFlowerGirlRootBone);

        // The cast requires the animation control's SceneAnimData to be a
        // WeddingFlowerGirlAnimData.
        mGirlAnimCtrl.PlayAnimation(((WeddingFlowerGirlAnimData)mGirlAnimCtrl.SceneAnimData).GetPoseData());

        if (m_NextScreen.grey)
        {
            m_NextScreen.grey = false;
        }

        UpdateFlowerGirlHair tHair = flowerGirlCtrl.GetComponentInChildren<UpdateFlowerGirlHair>();
        if (tHair != null)
        {
            tHair.UpdateHair();
        }
    }

    /// <summary>
    /// Destroys the previous dress and instantiates a temporary copy of the prefab. It rebinds the
    /// copy's skinned mesh to same-named bones under pRootBone and keeps a clone of just the mesh
    /// object, parented at zero local position and rotation. It then destroys the temporary copy.
    /// </summary>
    public static void AddDress(FlowerGirlDressTypes pType, Transform pParent, Transform pRootBone)
    {
        if (lastFlowerGirlDress != null)
        {
            GameObject.Destroy(lastFlowerGirlDress);
        }

        lastFlowerGirlDress = null;

        GameObject tTempGo = Resources.Load(pType.DressPerfabsPath()) as GameObject;
        tTempGo = Instantiate(tTempGo);
        SkinnedMeshRenderer smr = tTempGo.GetComponentInChildren<SkinnedMeshRenderer>();

        BindBone(smr, pRootBone);

        // Cloned after BindBone, so the kept copy carries the rebound bone list rather than the
        // prefab's own bones.
        lastFlowerGirlDress = Instantiate(smr.gameObject);
        lastFlowerGirlDress.name = smr.gameObject.name;
        lastFlowerGirlDress.transform.SetParent(pParent.transform);
        lastFlowerGirlDress.transform.localPosition = Vector3.zero;
        lastFlowerGirlDress.transform.localEulerAngles = Vector3.zero;

        Destroy(tTempGo);
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// For each renderer bone, the first transform under pRootBone (the root included) with the
    /// same name is used, in the renderer's order. A bone with no match is dropped, which makes the
    /// array shorter. The search costs bones × transforms name comparisons.
    /// </summary>
    public static void BindBone(SkinnedMeshRenderer smr, Transform pRootBone)
    {
        smr.updateWhenOffscreen = true;
        List<Transform> tTransList = new List<Transform>();

        // Collect all bones.
        Transform[] tmpBones = pRootBone.GetComponentsInChildren<Transform>();
        for (int i = 0; i < smr.bones.Length; i++)
        {
            for (int j = 0; j < tmpBones.Length; j++)
            {
                if (tmpBones[j].name == smr.bones[i].name)
                {
                    tTransList.Add(tmpBones[j]);
                    break;
                }
            }
        }

        smr.bones = tTransList.ToArray();
    }
}
