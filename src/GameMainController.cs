using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using TabTale.Zenmenia;

/// <summary>
/// The persistent game controller, made once by the start-up. It loads scenes by GameSceneID
/// (the current scene ends through PlayEnd first), hosts the popups, turns the finger gestures
/// into signals, blocks input on request and routes the back key to the top popup or the scene.
/// </summary>
public class GameMainController : MonoBehaviour
{
    private static GameMainController s_Instance;
    private static CCSceneBase s_SceneManager;
    private static CCGuideManager s_Guide;
    private static Camera s_UICamera;

    [Inject]
    public DragGestureSignal dragGestureSignal { get; set; }

    [Inject]
    public PinchGestureSignal pinchGestureSignal { get; set; }

    [Inject]
    public DownEventSignal downEventSignal { get; set; }

    [Inject]
    public UpEventSignal upEventSignal { get; set; }

    [Inject]
    public GameKeepTransitionSignal keepTransitionSignal { get; set; }

    private readonly List<CCPopupView> m_Popups = new List<CCPopupView>();
    private bool m_TouchEnable = true;
    private bool m_KeepTransition;
    private bool m_ScenePending;
    private GameSceneID m_PendingScene = GameSceneID.None;
    private bool m_Listening;

    public static GameMainController Instance
    {
        get { return s_Instance; }
    }

    /// <summary>
    /// The scene manager of the loaded scene (set in its Start).
    /// </summary>
    public static CCSceneBase SceneManager
    {
        get { return s_SceneManager; }
    }

    public static SceneStatus SceneStaus { get; internal set; }

    /// <summary>
    /// The camera of the UI: the object tagged "UICamera".
    /// </summary>
    public static Camera UICamera
    {
        get
        {
            if (s_UICamera == null)
            {
                s_UICamera = GameObject.FindWithTag("UICamera").GetComponent<Camera>();
            }
            return s_UICamera;
        }
    }

    /// <summary>
    /// The guide hand, made on first use under the popup root of the loaded scene.
    /// </summary>
    public static CCGuideManager Guide
    {
        get
        {
            if (s_Guide == null && s_Instance != null)
            {
                s_Guide = s_Instance.CreateGuide();
            }
            return s_Guide;
        }
    }

    public GameData gameData
    {
        get { return GameData.Instance; }
    }

    public bool isPopupShowing
    {
        get
        {
            m_Popups.RemoveAll(p => p == null);
            return m_Popups.Count > 0;
        }
    }

    /// <summary>
    /// True while the pointer is over a UI object.
    /// </summary>
    public bool IsUITouched
    {
        get
        {
            EventSystem tEventSystem = EventSystem.current;
            return tEventSystem != null && tEventSystem.IsPointerOverGameObject();
        }
    }

    /// <summary>
    /// Leaves the current scene for pId: the scene's PlayEnd runs now and the load follows a
    /// frame after its base PlayEnd. Requests made while a change is pending are ignored.
    /// </summary>
    public static void EnterScene(GameSceneID pId)
    {
        if (s_Instance == null)
        {
            Debug.LogError("EnterScene(" + pId + ") with no GameMainController");
            return;
        }
        s_Instance.ChangeScene(pId);
    }

    private void Awake()
    {
        if (s_Instance != null && s_Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        s_Instance = this;
        SceneStaus = SceneStatus.Ready;
        DontDestroyOnLoad(gameObject);
    }

    private void OnDestroy()
    {
        if (s_Instance != this)
        {
            return;
        }
        StopListening();
        s_Instance = null;
        s_SceneManager = null;
        s_Guide = null;
        s_UICamera = null;
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnBackButton();
        }
    }

    /// <summary>
    /// Connects the signals (after the context has injected this object) and the gestures.
    /// </summary>
    public void Init()
    {
        if (m_Listening)
        {
            return;
        }
        m_Listening = true;
        if (keepTransitionSignal != null)
        {
            keepTransitionSignal.AddListener(OnKeepTransition);
        }
        FingerGestures.OnDrag += OnDrag;
        FingerGestures.OnPinch += OnPinch;
        FingerGestures.OnFingerDown += OnFingerDown;
        FingerGestures.OnFingerUp += OnFingerUp;
    }

    /// <summary>
    /// Loads the first scene of the session. GameData's last scene stays as it is (Unknown).
    /// </summary>
    public void LoadFirstScene(GameSceneID pId)
    {
        gameData.CurSceneID = pId;
        m_PendingScene = pId;
        m_ScenePending = true;
        LoadPendingScene();
    }

    public void SetTouchEnable(bool pEnable)
    {
        m_TouchEnable = pEnable;
        ApplyTouchEnable();
    }

    public void ShowPopup(string pKey)
    {
        GameObject tGo = Instantiate(Resources.Load<GameObject>(pKey), GetPopupRoot());
        tGo.name = pKey;
        tGo.transform.SetAsLastSibling();
        CCPopupView tPopup = tGo.GetComponent<CCPopupView>();
        tPopup.popupkey = pKey;
        m_Popups.Add(tPopup);
    }

    /// <summary>
    /// The platform back key: the top popup first, then the scene.
    /// </summary>
    public void OnBackButton()
    {
        if (!m_TouchEnable || m_ScenePending)
        {
            return;
        }
        CCPopupView tTop = TopPopup();
        if (tTop != null)
        {
            if (!tTop.OnBackButtonPress())
            {
                tTop.ClosePopup();
            }
            return;
        }
        if (s_SceneManager != null)
        {
            s_SceneManager.BackButtonPress();
        }
    }

    internal void OnSceneStart(CCSceneBase pScene)
    {
        s_SceneManager = pScene;
        StartCoroutine(NotifyLoadingFinished(pScene));
    }

    internal void OnScenePlayEnd(CCSceneBase pScene)
    {
        if (!m_ScenePending || pScene != s_SceneManager)
        {
            return;
        }
        StartCoroutine(LoadNextFrame());
    }

    /// <summary>
    /// A popup has finished closing (or was closed at once). It is destroyed and, unless it was
    /// handed over to another popup, the scene hears of it.
    /// </summary>
    internal void OnPopupClosed(CCPopupView pPopup, bool pNotify)
    {
        m_Popups.Remove(pPopup);
        string tKey = pPopup.popupkey;
        Destroy(pPopup.gameObject);
        if (pNotify && s_SceneManager != null)
        {
            s_SceneManager.PopupClosed(tKey);
        }
    }

    private void ChangeScene(GameSceneID pId)
    {
        if (m_ScenePending)
        {
            Debug.LogWarning("EnterScene(" + pId + ") ignored: going to " + m_PendingScene);
            return;
        }
        m_ScenePending = true;
        m_PendingScene = pId;
        GameData tData = gameData;
        tData.lastSceneId = tData.CurSceneID;
        tData.CurSceneID = pId;

        if (s_Guide != null)
        {
            s_Guide.Hide();
        }

        if (s_SceneManager != null)
        {
            s_SceneManager.EndScene();
        }
        else
        {
            StartCoroutine(LoadNextFrame());
        }
    }

    private IEnumerator LoadNextFrame()
    {
        yield return null;
        LoadPendingScene();
    }

    private void LoadPendingScene()
    {
        if (!m_ScenePending)
        {
            return;
        }
        GameSceneID tId = m_PendingScene;
        m_ScenePending = false;
        m_PendingScene = GameSceneID.None;

        foreach (CCPopupView tPopup in m_Popups)
        {
            if (tPopup != null)
            {
                Destroy(tPopup.gameObject);
            }
        }
        m_Popups.Clear();
        s_SceneManager = null;
        s_UICamera = null;
        if (s_Guide != null)
        {
            Destroy(s_Guide.gameObject);
            s_Guide = null;
        }
        m_KeepTransition = false;
        SceneStaus = SceneStatus.Ready;

        UnityEngine.SceneManagement.SceneManager.LoadScene(tId.GetSceneName());

        // A new scene starts with input on.
        m_TouchEnable = true;
        ApplyTouchEnable();
    }

    private IEnumerator NotifyLoadingFinished(CCSceneBase pScene)
    {
        yield return null;
        while (m_KeepTransition)
        {
            yield return null;
        }
        if (pScene != null && pScene == s_SceneManager && !m_ScenePending)
        {
            pScene.OnLoadingFinished();
        }
    }

    private void OnKeepTransition(bool pKeep)
    {
        m_KeepTransition = pKeep;
    }

    private void ApplyTouchEnable()
    {
        EventSystem tEventSystem = EventSystem.current;
        if (tEventSystem != null)
        {
            tEventSystem.enabled = m_TouchEnable;
        }
    }

    private void OnDrag(DragGesture pGesture)
    {
        if (m_TouchEnable && dragGestureSignal != null)
        {
            dragGestureSignal.Dispatch(pGesture);
        }
    }

    private void OnPinch(PinchGesture pGesture)
    {
        if (m_TouchEnable && pinchGestureSignal != null)
        {
            pinchGestureSignal.Dispatch(pGesture);
        }
    }

    private void OnFingerDown(FingerDownEvent pEvent)
    {
        if (m_TouchEnable && downEventSignal != null)
        {
            downEventSignal.Dispatch(pEvent);
        }
    }

    private void OnFingerUp(FingerUpEvent pEvent)
    {
        if (m_TouchEnable && upEventSignal != null)
        {
            upEventSignal.Dispatch(pEvent);
        }
    }

    private void StopListening()
    {
        if (!m_Listening)
        {
            return;
        }
        m_Listening = false;
        if (keepTransitionSignal != null)
        {
            keepTransitionSignal.RemoveListener(OnKeepTransition);
        }
        FingerGestures.OnDrag -= OnDrag;
        FingerGestures.OnPinch -= OnPinch;
        FingerGestures.OnFingerDown -= OnFingerDown;
        FingerGestures.OnFingerUp -= OnFingerUp;
    }

    private CCPopupView TopPopup()
    {
        m_Popups.RemoveAll(p => p == null);
        return m_Popups.Count > 0 ? m_Popups[m_Popups.Count - 1] : null;
    }

    /// <summary>
    /// Popups and the guide go under the object named "PopupRoot".
    /// </summary>
    private Transform GetPopupRoot()
    {
        return GameObject.Find("PopupRoot").transform;
    }

    /// <summary>
    /// The guide is the prefab "GuideHand".
    /// </summary>
    private CCGuideManager CreateGuide()
    {
        GameObject tGo = Instantiate(Resources.Load<GameObject>("GuideHand"), GetPopupRoot());
        tGo.name = "GuideHand";
        tGo.transform.SetAsLastSibling();
        return tGo.GetComponent<CCGuideManager>();
    }
}
