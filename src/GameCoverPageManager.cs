using System.Collections;
using System.Collections.Generic;
using TabTale;
using TabTale.Zenmenia;
using UnityEngine;

/// <summary>
/// Sets up the cover page. PlayStart records the scene state, keeps the transition, hides the main
/// character, initialises face morphing from its body, and spawns the bride and groom with cover
/// animators. Both characters share one CPAnimationData queue. After 0.1 s, KeepSignal releases the
/// transition, hides the first-launch overlay and plays the start-button animation. PlayEnd hides
/// the more-apps panel.
/// </summary>
public class GameCoverPageManager : CCSceneBase
{
    private float tShadowOffsetY;

    [Inject]
    public ShowOrHideMoreAppsSignal moreAppsSignal { get; set; }

    [Inject]
    public GameKeepTransitionSignal m_KeepSignal { get; set; }

    [SerializeField]
    private Transform mPlayerParent;

    [SerializeField]
    private GameObject mSceneTransition;

    [SerializeField]
    private Animation m_StartBtnAnim;

    [SerializeField]
    private Camera m_CharacterCamera;

    protected override void PlayStart()
    {
        // The overlay is used only when no scene preceded this one; KeepSignal checks the same
        // condition to hide it.
        if (m_MainController.gameData.lastSceneId == GameSceneID.Unknown && this.mSceneTransition != null)
        {
            mSceneTransition.SetActive(true);
        }

        CCBehavior.SetSceneState(SceneEnterEventType.From_Other, GameSceneID.CoverPage);
        m_KeepSignal.Dispatch(true);
        base.PlayStart();
        // The main character is hidden but still used below as the source body for
        // FaceMorphControl.
        m_CharacterManager.MainCharacter.SetActive(false);

        m_KeepSignal.Dispatch(true);
        // The keep signal is set true here and flipped to false 0.1 s later.
        StartCoroutine(KeepSignal());
        FaceMorphControl.Init(m_CharacterManager.MainCharacter.Dress.body);
        LoadCharacter();
    }

    private IEnumerator KeepSignal()
    {
        yield return new WaitForSeconds(0.1f);
        m_KeepSignal.Dispatch(false);

        if (m_MainController.gameData.lastSceneId == GameSceneID.Unknown && this.mSceneTransition != null)
        {
            mSceneTransition.SetActive(false);
        }

        m_StartBtnAnim.Play();
    }

    protected override void PlayEnd()
    {
        moreAppsSignal.Dispatch(false);
        base.PlayEnd();
    }

    protected override bool OnBackButtonPress()
    {
        backButtonService.DefaultBackButtonAction();
        return true;
    }

    private void LoadCharacter()
    {
        CCCharacterControl groomCharacter = CCCharacterControl.CreateCharacter(
            GameCharacterID.Bridgroom, transform);
        m_CharacterManager.SetDress(groomCharacter);
        groomCharacter.Animation.SetAnimatorController("groom_cover_animator");

        CCCharacterControl brideCharacter = CCCharacterControl.CreateCharacter(
            GameCharacterID.Bridge, transform);
        m_CharacterManager.SetDress(brideCharacter);
        brideCharacter.Animation.SetAnimatorController("bride_cover_animator");

        // Both characters get the same instance, so they draw from one queue and one repeat flag:
        // two consecutive GetNextAnimData calls return the same clip.
        CPAnimationData aniData = new CPAnimationData();
        brideCharacter.Animation.SetAnimationData(aniData);
        groomCharacter.Animation.SetAnimationData(aniData);
        brideCharacter.Animation.SwitchAnimation();
        groomCharacter.Animation.SwitchAnimation();

        // Both characters face −22° about Y.
        brideCharacter.transform.localEulerAngles = new Vector3(0f, -22f, 0f);
        groomCharacter.transform.localEulerAngles = new Vector3(0f, -22f, 0f);
    }
}
