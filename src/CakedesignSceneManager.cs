/*
 * Drives the cake design scene through its cake categories. Start resets CakeData, hides the main
 * character, destroys any cake kept from an earlier visit and hides Previous buttons. Next and
 * Previous change the UI category and call SetStep, which updates the step indicator and next
 * button, then starts the cake's category coroutine. Next on Decoration3d records the score and
 * sets m_finished, which PlayEnd reads to keep or destroy the cake.
 */
using UnityEngine;
using System.Collections;

public class CakedesignSceneManager : CCSceneBase
{
    private CakeUIControl m_UIControl;
    private CakeControl m_CakeControl;
    [SerializeField]
    private GameObject m_Tray;
    [SerializeField]
    private SceneNextButton m_NextButton;
    private SceneStepControl m_SceneStepControl;

    [Inject]
    public SceneStepSingal m_StepSingal { get; set; }

    [Inject]
    public NextButtonStateSingal m_NextStateSingal { get; set; }



    protected override void Start()
    {
        base.Start();
        CakeData.Instance.InitFinishedData();
        m_CharacterManager.MainCharacter.Animation.SetAnimatorController("empty_animator");
        m_CharacterManager.MainCharacter.gameObject.SetActive(false);
        m_CharacterManager.MainCharacter.Shadow.gameObject.SetActive(false);
        m_UIControl = GetComponentInChildren<CakeUIControl>();
        m_SceneStepControl = GetComponentInChildren<SceneStepControl>();
        
        // A cake kept by an earlier finished visit is destroyed so the scene works with its own
        // CakeControl.
        if(CakeData.Instance.Cake != null)
        {
            GameObject.Destroy(CakeData.Instance.Cake.gameObject);
            CakeData.Instance.Cake = null;
        }

        m_CakeControl = GetComponentInChildren<CakeControl>();

        CakeData.Instance.m_FrostingRecord.Clear();
        CakeData.Instance.InitScene();
        CCButton[] btns = GetComponentsInChildren<CCButton>();
        foreach (CCButton btn in btns)
        {
            if(btn.ButtonID == GameButtonID.Scene_Previous)
            {
                btn.gameObject.SetActive(false);
            }
        }
    }



    protected override void OnButtonClick(CCButton button)
    {
        base.OnButtonClick(button);
        if (button.ButtonID == GameButtonID.Scene_Next)
        {
            if(m_UIControl.CurCategory == CakeCategory.Decoration3d)
            {
                WeddingScoreData.Instance.UpdateProgress(GameSceneID.Cakedesign, CakeData.Instance.GetFinishedScore());
                StartCoroutine(StartShoot());
                m_finished = true;
            }
            else 
            {
                CakeCategory next = m_UIControl.CurCategory.GetNext();
                m_UIControl.ResetCategory(next);
                SetStep(next);
            }
        }
        else if(button.ButtonID == GameButtonID.Scene_Previous)
        {
            // At step 5 in the last category only the step indicator goes back to 4; the category
            // stays.
            if(m_UIControl.CurCategory == CakeCategory.Decoration3d && m_SceneStepControl.CurStep == 5)
            {
                m_NextButton.StopPingpong();
                m_StepSingal.Dispatch(4);
                return;
            }


            CakeCategory pre = m_UIControl.CurCategory.GetPre();
            // Previous never returns to Shape, so Frosting is the earliest category reachable this
            // way.
            if (pre == CakeCategory.Shape) return;
            m_UIControl.ResetCategory(pre);
            SetStep(pre);
        }
    }


    /// <summary>
    /// Touch is off while the camera moves to the Topper view and for one more second, then the
    /// shot popup opens.
    /// </summary>
    private IEnumerator StartShoot()
    {
        m_MainController.SetTouchEnable(false);
        yield return StartCoroutine(m_CakeControl.MoveCamera(CakeCategory.Topper));
        yield return new WaitForSeconds(1);
        m_MainController.SetTouchEnable(true);
        GameMainController.Instance.ShowPopup("Cake_Shot");
    }

    /// <summary>
    /// Set on the final Next; PlayEnd reads it to decide whether the cake is kept or destroyed.
    /// </summary>
    private bool m_finished = false;

    protected override void PlayEnd ()
	{
        base.PlayEnd();
        // A finished cake is snapshotted, stored in CakeData and loses its drag handling;
        // otherwise its assets are cleaned and it is destroyed. The cake UI is destroyed either
        // way.
        if(m_finished)
        {
            Shot();
            CakeData.Instance.Cake = m_CakeControl;
            m_CakeControl.RemoveDragEvent();
        }
        else
        {
            m_CakeControl.CleanAsset();
            GameObject.Destroy(m_CakeControl.gameObject);
            CakeData.Instance.Cake = null;
        }
        GameObject.Destroy(CakeData.CakeUI.gameObject);
        CakeData.CakeUI = null;

        m_CharacterManager.MainCharacter.gameObject.SetActive(true);
        m_CharacterManager.MainCharacter.Shadow.gameObject.SetActive(true);
    }

    /// <summary>
    /// The tray's parent rotation is reset, and the tray is hidden only for the duration of the
    /// snapshot call.
    /// </summary>
    private void Shot()
    {
        m_Tray.transform.parent.localEulerAngles = Vector3.zero;
        m_Tray.gameObject.SetActive(false);
        CharacterSnapshotControl.ShotCakeScene();
        m_Tray.gameObject.SetActive(true);
    }

    private void SetStep(CakeCategory category)
    {
        InitStep(category);
        InitNextButton(category);
        m_NextButton.SetNextSceneID(GameSceneID.None);
        StartCoroutine(m_CakeControl.SetCakeCategory(category));
    }

    /// <summary>
    /// The last category shows the complete state; the others set Next through the global signal.
    /// Ping-pong stops in both cases.
    /// </summary>
    private void InitNextButton(CakeCategory category)
    {
        switch (category)
        {
            case CakeCategory.Decoration3d:
                m_NextButton.SetCompleteState();
                m_NextButton.StopPingpong();
                break;
            default:
                GameSignal.Instance.SetNextButtonState(NextButtonState.Next);
                m_NextButton.StopPingpong();
                break;
        }
    }

    /// <summary>
    /// Step numbers: Shape -1, Frosting 0, Patten 1, Ribbon 2, Topper 3, Decoration3d 4; any other
    /// value dispatches nothing.
    /// </summary>
    private void InitStep(CakeCategory category)
    {
        switch (category)
        {
            case CakeCategory.Shape:
                m_StepSingal.Dispatch(-1);
                break;
            case CakeCategory.Frosting:
                m_StepSingal.Dispatch(0);
                break;
            case CakeCategory.Patten:
                m_StepSingal.Dispatch(1);
                break;
            case CakeCategory.Ribbon:
                m_StepSingal.Dispatch(2);
                break;
            case CakeCategory.Topper:
                m_StepSingal.Dispatch(3);
                break;
            case CakeCategory.Decoration3d:
                m_StepSingal.Dispatch(4);
                break;
            default:
                break;
        }
    }
}
