using UnityEngine;
using TabTale;
using TabTale.Zenmenia;

/// <summary>
/// Base of every scene manager. Start makes it the current scene of GameMainController, reads the
/// scene lock, wires every child CCButton to OnButtonClick, then runs PlayInit and PlayStart.
/// Leaving goes through PlayEnd; the base PlayEnd hands over to GameMainController, which loads
/// the next scene a frame later, so a subclass may still work after calling base.PlayEnd().
/// </summary>
public class CCSceneBase : GameView
{
    [Inject]
    public CCCharacterManager m_CharacterManager { get; set; }

    protected bool m_SceneLocked;

    protected BackButtonService backButtonService = new BackButtonService();

    protected GameMainController m_MainController
    {
        get { return GameMainController.Instance; }
    }

    protected GameData m_GameData
    {
        get { return GameData.Instance; }
    }

    protected override void Start()
    {
        base.Start();
        GameMainController.Instance.OnSceneStart(this);
        m_SceneLocked = IsSceneLocked();

        foreach (CCButton tButton in GetComponentsInChildren<CCButton>(true))
        {
            InitButton(tButton);
        }

        PlayInit();
        PlayStart();
    }

    public virtual void InitButton(CCButton pBtn)
    {
        pBtn.onClick = OnButtonClick;
    }

    protected virtual void PlayInit()
    {
        GameMainController.SceneStaus = SceneStatus.Ready;
    }

    protected virtual void PlayStart()
    {
        GameMainController.SceneStaus = SceneStatus.Play;
        CCSound.PlayBgMusic(m_GameData.CurSceneID);
    }

    /// <summary>
    /// The scene is being left. The base asks GameMainController to load the next scene on the
    /// next frame.
    /// </summary>
    protected virtual void PlayEnd()
    {
        GameMainController.SceneStaus = SceneStatus.Complete;
        GameMainController.Instance.OnScenePlayEnd(this);
    }

    /// <summary>
    /// Called by GameMainController a frame after Start, once the load transition is gone.
    /// </summary>
    public virtual void OnLoadingFinished()
    {
        if (m_SceneLocked)
        {
            m_MainController.ShowPopup("Panel_SceneLock");
        }
    }

    protected virtual void OnButtonClick(CCButton button)
    {
        switch (button.ButtonID)
        {
            case GameButtonID.GoStore:
            case GameButtonID.Store_Btn:
                m_MainController.ShowPopup("Panel_MainStore");
                break;
            case GameButtonID.Scene_Back:
                LeaveScene();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// A popup finished closing. A purchase may have unlocked the scene meanwhile.
    /// </summary>
    protected virtual void OnPopupClosed(string popupkey)
    {
        m_SceneLocked = IsSceneLocked();
    }

    /// <summary>
    /// Returns true when the press was used. The default leaves the scene like its back button.
    /// </summary>
    protected virtual bool OnBackButtonPress()
    {
        LeaveScene();
        return true;
    }

    protected void ChangeScene(GameSceneID pId)
    {
        GameMainController.EnterScene(pId);
    }

    internal void EndScene()
    {
        PlayEnd();
    }

    internal bool BackButtonPress()
    {
        return OnBackButtonPress();
    }

    internal void PopupClosed(string popupkey)
    {
        OnPopupClosed(popupkey);
    }

    /// <summary>
    /// Back and home lead to the map; from the map they lead to the cover page.
    /// </summary>
    private void LeaveScene()
    {
        GameSceneID tTarget = m_GameData.CurSceneID == GameSceneID.Map ? GameSceneID.CoverPage : GameSceneID.Map;
        CCBehavior.SetSceneState(SceneEnterEventType.From_Other, tTarget);
        GameMainController.EnterScene(tTarget);
    }

    /// <summary>
    /// Asks StoreData whether the current scene is locked.
    /// </summary>
    private bool IsSceneLocked()
    {
        return StoreData.Instance.IsSceneLocked(m_GameData.CurSceneID);
    }
}

/// <summary>
/// What the platform back key does when the game itself has no use for it: leave the app.
/// </summary>
public class BackButtonService
{
    public void DefaultBackButtonAction()
    {
        Debug.Log("Back button: quit");
        Application.Quit();
    }
}
