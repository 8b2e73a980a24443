/*
 * Drives the ring selection screen: a coroutine loads a ring box, waits for its opening animation,
 * attaches it to a finger bone, places the camera, slides the panels in and wires every
 * RingItemButton under this object to OnRingClick. Each click on a new ring swaps the displayed
 * ring prefab, and the next button appears on the second call of OnRingClick, where the automatic
 * default-ring selection counts as the first. Leaving slides the panels out, calls the base
 * handler, replaces the preview with the ring's pReal prefab, and destroys the box and this
 * screen.
 */
using UnityEngine;
using System.Collections;
using TabTale.Zenmenia;

public class SelectRingScreenControl : WeddingScreenBaseControl
{
    public static string ControlPrefabs = "Canvas_SelectRing";
    [SerializeField] private GameObject m_TopPanel;

    RingItemButton[] mRingItems;

    GameObject mRingBox;
    RingItemTypes mCurRingType;
    private int mRingClickCount = 0;
    GameObject mLastRing;
    RingItemTypes mLastType;
    /// <summary>
    /// Slide start and end positions: InitControl places the root and top panel at the origin
    /// values, InitUI tweens them to the targets and NextScreenButtonClick tweens them back.
    /// </summary>
    private Vector3 mRootOriginPos = new Vector3(0, -100, 0);
    private Vector3 mRootTargetPos = new Vector3(0, 100, 0);

    private Vector3 mTopOriginPos = new Vector3(0, 80, 0);
    private Vector3 mTopTargetPos = new Vector3(0, -80, 0);

    private float mAnimTime = 1;
    private GameObject mMoveRing;

    protected override void InitControl()
    {
        base.InitControl();
        m_ScreenRoot.transform.localPosition = mRootOriginPos;
        m_TopPanel.transform.localPosition = mTopOriginPos;
        // Stays hidden until OnRingClick runs with mRingClickCount already at 1.
        nextScreenBttton.gameObject.SetActive(false);
    }

    public IEnumerator InitUI(Transform pFingerBone, float pTime)
    {
        mRingBox = CCLoad.LoadGameObject("Rings/ringbox_show", Vector3.zero);

        var tAnim = mRingBox.GetComponentInChildren<Animation>();
        // Polls once per frame until the box's opening animation ends, and only then reparents it
        // to the finger bone.
        while (tAnim.isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }

        mRingBox.transform.SetParent(pFingerBone);

        yield return new WaitForSeconds(pTime);
        yield return new WaitForEndOfFrame();

        Camera.main.transform.localPosition = new Vector3(-0.1f, 1.4f, -1.19f);
        Camera.main.transform.localEulerAngles = new Vector3(65, 170, 3);

        CCAction.MoveLocal(m_ScreenRoot, mRootTargetPos, mAnimTime, LeanTweenType.easeOutQuad);
        CCAction.MoveLocal(m_TopPanel, mTopTargetPos, mAnimTime, LeanTweenType.easeOutQuad);
        
        mRingBox.transform.localPosition = new Vector3(-0.4563706f, 1.407541f, 0.9216688f);
        mRingBox.transform.localEulerAngles = new Vector3(-58.39435f, 52.4023f, -108.3218f);

        // Hides the first child named "ring" so only the ring loaded by ChangeRing is seen in the
        // box.
        var tChilds = mRingBox.GetComponentsInChildren<Transform>();
        foreach (var tChild in tChilds)
        {
            if (tChild.name == "ring")
            {
                tChild.gameObject.SetActive(false);
                break;
            }
        }

        mRingItems = this.transform.GetComponentsInChildren<RingItemButton>();
        foreach (var tItem in mRingItems)
        {
            tItem.onClick = OnRingClick;
            if (tItem.type.isDefaultWear())
            {
                // This counts as a click, so mRingClickCount is 1 afterwards and the player's
                // first click reveals the next button.
                OnRingClick(tItem);
            }
        }

        yield return new WaitForSeconds(mAnimTime);

        string tFirstSelectRingKey = "tFirstSelectRingKey";
        // The guide shows only on the first visit, recorded under this key, and only if at most
        // one click happened during the wait; it points at the third button, so at least three
        // buttons must exist.
        var tFirstSelectRingSelect = GameData.Instance.recordStateModel.GetBool(tFirstSelectRingKey);
        if (!tFirstSelectRingSelect)
        {
            GameData.Instance.recordStateModel.SetData(tFirstSelectRingKey, true);

            if (mRingClickCount <= 1)
            {
                GameMainController.Guide.ShowTouch(mRingItems[2].transform.position);
            }
        }
    }

    protected override IEnumerator NextScreenButtonClick()
    {
        CCAction.MoveLocal(m_ScreenRoot, mRootOriginPos, mAnimTime, LeanTweenType.easeOutQuad);
        CCAction.MoveLocal(m_TopPanel, mTopOriginPos, mAnimTime, LeanTweenType.easeOutQuad);
        yield return new WaitForSeconds(mAnimTime);

        OnNextScreenBtnClick();

        // Runs before mRingBox is destroyed because it reads the box position when loading the
        // ring.
        PlayRingAnim();

        Destroy(mRingBox);
        Destroy(this.gameObject);

        Resources.UnloadUnusedAssets();
    }

    void OnRingClick(CCButton pButton)
    {
        GameMainController.Guide.Hide();

        var tRingItem = (RingItemButton)pButton;

        if (!nextScreenBttton.gameObject.activeSelf)
        {
            if (mRingClickCount == 1)
            {
                nextScreenBttton.gameObject.SetActive(true);
            }
        }
        mRingClickCount++;

        // Clicks on the current ring still count toward mRingClickCount but don't reload it;
        // mCurRingType starts as Ring_None.
        if (tRingItem.type == mCurRingType)
            return;

        foreach (var tItem in mRingItems)
        {
            // Clears every other highlighted button so one selection remains.
            if (tItem.selectState && tItem.type != tRingItem.type)
            {
                tItem.selectState = false;
            }
        }

        mCurRingType = tRingItem.type;
        ChangeRing(tRingItem.type);
    }

    /// <summary>
    /// 切换饰品
    /// </summary>
    /// <param name="pType"></param>
    void ChangeRing(RingItemTypes pType)
    {
        string path = pType.RingPerfabsPath();
        if (mLastRing != null)
            Destroy(mLastRing);
        // Created at the box's world position, then its local position is overwritten with the
        // fixed offset.
        mLastRing = CCLoad.LoadGameObject(path, mRingBox.transform.position);
        mLastRing.transform.localPosition = new Vector3(0.002f, -0.001f, 0.002f);
        var tParticle = CCLoad.LoadGameObject("wedding_ring_particle", mLastRing.transform, true);
        tParticle.transform.localPosition = new Vector3(-0.096f, 1.238f, -1.263f);
        tParticle.transform.localScale = Vector3.one * 0.1f;

        mLastType = pType;

        CCSound.Play("1.10");

        // Releases assets no longer referenced now that the previous ring has been destroyed.
        Resources.UnloadUnusedAssets();
    }

    private void PlayRingAnim()
    {
        if (mLastRing != null)
        {
            Destroy(mLastRing);
        }

        // mLastType stays Ring_None if ChangeRing never ran, in which case no final ring is
        // spawned.
        if (mLastType != RingItemTypes.Ring_None)
        {
            string path = mLastType.RingPerfabsPath(true);
            mMoveRing = CCLoad.LoadGameObject(path, mRingBox.transform.position);
            mMoveRing.transform.position = Vector3.zero;
        }
    }
}
