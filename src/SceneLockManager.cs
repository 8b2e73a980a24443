/*
 * Runs the popup shown over a locked scene. Both the back button and the back key return to the
 * map. In the wedding ceremony scene, a countdown updates each second from DailySceneLockData;
 * when it reaches zero, prices are refreshed and the popup closes. The first time the popup is
 * shown, and again after ClearShowTime, it replaces itself a second later with the mini store in
 * activity mode.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SceneLockManager : CCPopupView
{
    [Inject]
    public StoreUpdatePriceSignal m_RequestUpdatePriceSignal { get; set; }

    [SerializeField]
    private CCButton m_BackButton;

    [SerializeField]
    private GameObject m_TimeCountDown;

    static int ShowTime = 0;

    protected override void Awake()
    {
        base.Awake();
        // The back button is wired straight to this popup's handler and stays hidden until OnShow.
        m_BackButton.onClick = OnButtonClick;
        m_BackButton.gameObject.SetActive(false);
    }

    protected override void Start()
    {
        base.Start();
        StartCoroutine(InitCountDown());
    }

    protected override void OnButtonClick(CCButton button)
    {
        base.OnButtonClick(button);
        switch(button.ButtonID)
        {
            case GameButtonID.Store_Ministore:
                _view.Close();
                m_MainCtrl.ShowPopup("Panel_MiniStore");
                // The type is set right after the mini store is requested, so its clicks and
                // purchases are logged under the activity key.
                MiniStoreManager.MiniStoreType = CCStoreType.ActivityMini;
                break;
            case GameButtonID.Scene_Back:
                CCBehavior.SetSceneState(SceneEnterEventType.From_Other, GameSceneID.Map);
                GameMainController.EnterScene(GameSceneID.Map);
                break;
            default:
                break;
        }
    }

    public override bool OnBackButtonPress()
    {
        CCBehavior.SetSceneState(SceneEnterEventType.From_Other, GameSceneID.Map);
        GameMainController.EnterScene(GameSceneID.Map);
        return true;
    }

    public override void OnDelayClose()
    {
        base.OnDelayClose();
    }

    protected override void OnShow()
    {
        base.OnShow();
        m_BackButton.gameObject.SetActive(true);
        StartCoroutine(ShowMiniStore());
    }

    //倒计时
    IEnumerator InitCountDown()
    {
        // With no countdown object, no text, or any scene other than the ceremony, the countdown
        // never runs.
        if (m_TimeCountDown == null) yield break;

        if(m_MainCtrl.gameData.CurSceneID != GameSceneID.WeddingCeremony)
        {
            m_TimeCountDown.SetActive(false);
            yield break;
        }

        Text countDownText = m_TimeCountDown.GetComponentInChildren<Text>();

        if(countDownText == null)
        {
            m_TimeCountDown.SetActive(false);
            yield break;
        }

        while (true)
        {
            System.TimeSpan remainingTime = DailySceneLockData.Instance.GetTimeSpan();
            // Zero or less means the lock has expired: prices are refreshed and the popup closes
            // itself.
            if (remainingTime.TotalSeconds <= 0)
            {
                m_RequestUpdatePriceSignal.Dispatch();
                ClosePopup();
                yield break;
            }
            // Formats hours, minutes and seconds as two digits each: 3725 seconds remaining shows
            // "01:02:05".
            string timeText = string.Format("{0:D2}:{1:D2}:{2:D2}",
                remainingTime.Hours, remainingTime.Minutes, remainingTime.Seconds);

            countDownText.text = timeText;
            yield return new WaitForSeconds(1f);
        }
    }

    IEnumerator ShowMiniStore()
    {
        // Only a zero count proceeds, so the switch happens once until ClearShowTime; the cap
        // keeps the counter at 100 or less.
        if (ShowTime != 0) yield break;
        ShowTime ++;
        if(ShowTime > 100) ShowTime = 100;
        yield return new WaitForSeconds(1f);
        
        // If the popup was closed during the one-second wait, the mini store is not opened.
        if(m_status == PopupStatus.Close) yield break;

        _view.Close();
        m_MainCtrl.ShowPopup("Panel_MiniStore");
        MiniStoreManager.MiniStoreType = CCStoreType.ActivityMini;
    }

    public static void ClearShowTime()
    {
        ShowTime = 0;
    }
}
