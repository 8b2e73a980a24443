using UnityEngine;

/// <summary>
/// The player's behaviour across runs: first-flow state and the counts that analytics events carry. One component lives under the store data object.
/// </summary>
public class CCBehavior : MonoBehaviour
{
    private const string FirstFlowKey = "cc_first_flow_finished";
    private const string SessionKey = "cc_session_number";

    private static bool m_SessionCounted;
    private static int m_SessionNumber;
    private static float m_SessionStart;
    private static int m_EntriesCount;
    private static int m_DoneNumber;

    // True once the first wedding has been completed; saved.
    public static bool FirstFlowFinished
    {
        get { return PlayerPrefs.GetInt(FirstFlowKey, 0) == 1; }
        set
        {
            PlayerPrefs.SetInt(FirstFlowKey, value ? 1 : 0);
            PlayerPrefs.Save();
        }
    }

    // Launches so far, this one included.
    public static int SessionNumber
    {
        get
        {
            CountSession();
            return m_SessionNumber;
        }
    }

    // Whole seconds played in this session.
    public static int GameDuration
    {
        get
        {
            CountSession();
            return Mathf.Max(0, (int)(Time.realtimeSinceStartup - m_SessionStart));
        }
    }

    // Scenes entered in this session.
    public static int EntriesCount
    {
        get { return m_EntriesCount; }
    }

    // Scenes entered with a Done button in this session.
    public static int DoneNumber
    {
        get { return m_DoneNumber; }
    }

    /// <summary>
    /// Counts the entry into the next scene and how it was made; called before the scene change.
    /// </summary>
    public static void SetSceneState(SceneEnterEventType pType, GameSceneID pSceneId)
    {
        CountSession();
        if (pSceneId != GameSceneID.None)
        {
            m_EntriesCount++;
        }
        if (pType == SceneEnterEventType.From_Done_Click)
        {
            m_DoneNumber++;
        }
    }

    private void Awake()
    {
        CountSession();
    }

    private static void CountSession()
    {
        if (m_SessionCounted)
        {
            return;
        }
        m_SessionCounted = true;
        m_SessionStart = Time.realtimeSinceStartup;
        m_SessionNumber = PlayerPrefs.GetInt(SessionKey, 0) + 1;
        PlayerPrefs.SetInt(SessionKey, m_SessionNumber);
        PlayerPrefs.Save();
    }
}
