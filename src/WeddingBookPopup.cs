/*
 * Shows a wedding book popup that grows out of the map's wedding book button and fills its buttons
 * with saved per-scene snapshots. Any snapshot written since the book was last opened drops in
 * with a bounce. Init keeps the previous open time and stores the current one, and SetImage
 * compares file write times against it. A scene button records its scene and closes the popup.
 * After the delayed close, that id goes out through the close signal, and the map answers it by
 * zooming into the matching house.
 */
using System.Globalization;
using System.IO;
using TabTale;
using TabTale.Zenmenia;
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.injector.api;

public class WeddingBookPopup : CCPopupView
{
    /// <summary>
    /// Reset on each Init; the map reads it after its popups to decide whether to reopen the book.
    /// </summary>
    public static bool HadSceneFinished = false;
    [Inject] public WeddingBookPopupCloseSignal CloseSingnal { get; set;}
    private Vector3 mTargetPos;
    private CCButton mWeddingBookBtn;
    private System.DateTime mLastOpenTime;
    private GameSceneID mClickSceneId;


    protected override void Init()
    {
        HadSceneFinished = false;
        base.Init();
        // The laid-out position is the end point of the fly-in.
        mTargetPos = transform.position;
        // The first WeddingBook button under the scene manager anchors show and hide; without one,
        // the base animations run.
        CCButton[] tButtons = GameMainController.SceneManager.GetComponentsInChildren<CCButton>();
        foreach (var item in tButtons)
        {
            if(item.ButtonID== GameButtonID.WeddingBook)
            {
                mWeddingBookBtn = item;
                break;
            }
        }
        string tOpenTimeStoreKey = "WeddingBookPopupLastOpenTime";
        string tTimeString = GameData.Instance.recordStateModel.GetString(tOpenTimeStoreKey);
        if (string.IsNullOrEmpty(tTimeString))
        {
            // With no stored time, snapshots written before this moment open without the
            // highlight.
            mLastOpenTime = System.DateTime.Now;
        }
        else
        {
            // Parsed with the invariant culture, matching ToString below, so a culture change
            // between runs leaves it readable.
            mLastOpenTime = System.DateTime.Parse(tTimeString, CultureInfo.InvariantCulture);
        }
        // Saved for the next Init, so only snapshots written between two opens animate.
        GameData.Instance.recordStateModel.SetData(tOpenTimeStoreKey, System.DateTime.Now.ToString(CultureInfo.InvariantCulture));
    }

    protected override float Show()
    {
        float tTime = 0.5f;
        if (mWeddingBookBtn != null)
        {
            // Starts at 5% scale on the button and tweens to full size at the stored position over
            // 0.5 s.
            transform.localScale = Vector3.one * 0.05f;
            transform.position = mWeddingBookBtn.transform.position;
            gameObject.SetActive(true);
            LeanTween.scale(gameObject, Vector3.one, tTime);
            LeanTween.move(gameObject, mTargetPos, tTime);
            CCSound.Play(GameAudioType.Button_Store);
        }
        else
        {
            base.Show();
        }
        CCButton[] tButtons = transform.GetComponentsInChildren<CCButton>();
        foreach (CCButton item in tButtons)
        {
            ChangeImage(item);
        }
        // Returns 0.5 s on either branch.
        return tTime;
    }

    protected override float Hide()
    {
        float tTime = 0.5f;
        if (mWeddingBookBtn != null)
        {
            LeanTween.scale(gameObject, Vector3.zero, tTime);
            LeanTween.move(gameObject, mWeddingBookBtn.transform.position, tTime);
        }
        else
        {
            base.Hide();
        }
        return tTime;
    }

    protected override void OnButtonClick(CCButton button)
    {
        // Unlisted buttons leave mClickSceneId unchanged; every button closes the popup.
        switch (button.ButtonID)
        {
            case GameButtonID.WeddingBook_BrideDress:
                mClickSceneId = GameSceneID.Dress_Bride;
                break;
            case GameButtonID.WeddingBook_GroomDress:
                mClickSceneId = GameSceneID.Dress_Groom;
                break;
            case GameButtonID.WeddingBook_Cake:
                mClickSceneId = GameSceneID.Cakedesign;
                break;
            case GameButtonID.WeddingBook_Hair:
                mClickSceneId = GameSceneID.HairSalon;
                break;
            case GameButtonID.WeddingBook_MakeUp:
                mClickSceneId = GameSceneID.MakeUp;
                break;
            case GameButtonID.WeddingBook_Spa:
                mClickSceneId = GameSceneID.Spa;
                break;
            case GameButtonID.WeddingBook_Photo:
                mClickSceneId = GameSceneID.CoverShoot;
                break;
            case GameButtonID.WeddingBook_Gown:
                mClickSceneId = GameSceneID.GownDesign;
                break;
            case GameButtonID.WeddingBook_Wedding:
                mClickSceneId = GameSceneID.WeddingCeremony;
                break;
        }
        ClosePopup();
    }

    public override void OnDelayClose()
    {
        CCBehavior.SetSceneState(SceneEnterEventType.From_Other, GameSceneID.Map);
        base.OnDelayClose();
        // Dispatched after the entry state is reset to Map, so the map's WeddingBookClose replaces
        // it with the wedding-album state.
        if(mClickSceneId != GameSceneID.None)
        {
            CloseSingnal.Dispatch(mClickSceneId);
        }
    }

    private void ChangeImage(CCButton pBtn)
    {
        // Dress images load at 280 by 280 and the rest at 185; WeddingBook_Wedding has no case and
        // keeps its image.
        switch(pBtn.ButtonID)
        {
            case GameButtonID.WeddingBook_BrideDress:
                SetImage(GameSceneID.Dress_Bride, pBtn, new Vector2(280f, 280f));
                break;
            case GameButtonID.WeddingBook_Cake:
                SetImage(GameSceneID.Cakedesign, pBtn, new Vector2(185f, 185f));
                break;
            case GameButtonID.WeddingBook_GroomDress:
                SetImage(GameSceneID.Dress_Groom, pBtn, new Vector2(280f, 280f));
                break;
            case GameButtonID.WeddingBook_Gown:
                SetImage(GameSceneID.GownDesign, pBtn, new Vector2(185f, 185f));
                break;
            case GameButtonID.WeddingBook_Photo:
                SetImage(GameSceneID.CoverShoot, pBtn, new Vector2(185f, 185f));
                break;
            case GameButtonID.WeddingBook_MakeUp:
                SetImage(GameSceneID.MakeUp, pBtn, new Vector2(185f, 185f));
                break;
            case GameButtonID.WeddingBook_Spa:
                SetImage(GameSceneID.Spa, pBtn, new Vector2(185f, 185f));
                break;
            case GameButtonID.WeddingBook_Hair:
                SetImage(GameSceneID.HairSalon, pBtn, new Vector2(185f, 185f));
                break;
        }
    }

    private void SetImage(GameSceneID pId,CCButton pBtn,Vector2 pImgSize)
    {
        float tDuration = 2f;
        Image tIconImage = pBtn.GetComponent<Image>();
        string tSnapShotPath = CharacterSnapshotControl.WeddingBookSnapPath(pId, SnapShotPathModel.Write);
        // With no snapshot file, the button keeps its existing image.
        if (!File.Exists(tSnapShotPath))
        {
            return;
        }
        CCTool.SetImageSprite(tIconImage, tSnapShotPath, pImgSize);
        System.DateTime tTime = File.GetLastWriteTime(tSnapShotPath);
        // Files last written before mLastOpenTime load without the highlight.
        if (System.DateTime.Compare(tTime, mLastOpenTime) < 0)
            return;

        ParticleSystem tParticle = tIconImage.GetComponentInChildren<ParticleSystem>();
        if(tParticle!=null)
        {
            // Moves the particle up to its parent's parent before playing, so it no longer moves
            // with its old parent.
            tParticle.transform.SetParent(tParticle.transform.parent.parent);
            tParticle.Play();
        }
        Vector3 tIconOriginalPosition = tIconImage.transform.localPosition;
        Vector3 tIconTargetPosition = tIconOriginalPosition;
        // Raises the icon by its own height, then bounces it back over 2 s; at y 0 with height 185
        // it starts at 185.
        tIconTargetPosition.y += tIconImage.GetComponent<RectTransform>().sizeDelta.y;
        tIconImage.transform.localPosition = tIconTargetPosition;
        LeanTween.moveLocalY(tIconImage.gameObject, tIconOriginalPosition.y, tDuration).setEase(LeanTweenType.easeOutBounce);
    }
}
