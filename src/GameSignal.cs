using strange.extensions.context.impl;
using UnityEngine;

/// <summary>
/// Scene-wide notices sent from plain code: the next button's look and the scene's progress.
/// </summary>
public class GameSignal
{
    private static GameSignal m_Instance;

    private NextButtonStateSingal m_LocalNextStateSignal;
    private int m_Process;

    public static GameSignal Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new GameSignal();
            }
            return m_Instance;
        }
    }

    /// <summary>
    /// Sends the state on the context's NextButtonStateSingal, which the next button listens to.
    /// </summary>
    public void SetNextButtonState(NextButtonState state)
    {
        GetNextStateSignal().Dispatch(state);
    }

    /// <summary>
    /// Adds to the scene's progress; no progress bar is shown in this build, so the total is only kept.
    /// </summary>
    public void ProcessBarAdd(int value)
    {
        m_Process += value;
    }

    private NextButtonStateSingal GetNextStateSignal()
    {
        MVCSContext context = MVCSContext.Current;
        if (context != null && context.injectionBinder != null)
        {
            NextButtonStateSingal signal = context.injectionBinder.GetInstance<NextButtonStateSingal>();
            if (signal != null)
            {
                return signal;
            }
        }
        if (m_LocalNextStateSignal == null)
        {
            Debug.LogWarning("GameSignal: NextButtonStateSingal is not bound; nobody hears the next button state");
            m_LocalNextStateSignal = new NextButtonStateSingal();
        }
        return m_LocalNextStateSignal;
    }
}
