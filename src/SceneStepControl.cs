using System;
using UnityEngine;
using TabTale;

/// <summary>
/// The step bar at the top of a multi-step scene. It follows SceneStepSingal: CurStep is the last
/// step sent, and the marks of the steps up to it are lit. m_FirstStep is the value of the first
/// mark (the cake design starts at -1).
/// </summary>
public class SceneStepControl : GameView
{
    [Inject]
    public SceneStepSingal m_StepSingal { get; set; }

    [SerializeField]
    private GameObject[] m_StepMarks;

    [SerializeField]
    private int m_FirstStep = 0;

    [NonSerialized]
    private int m_CurStep = int.MinValue;

    public int CurStep
    {
        get { return m_CurStep; }
    }

    protected override void Awake()
    {
        m_CurStep = m_FirstStep - 1;
        base.Awake();
    }

    protected override void AddListeners()
    {
        base.AddListeners();
        if (m_StepSingal != null)
        {
            m_StepSingal.AddListener(OnStep);
        }
    }

    protected override void RemoveListeners()
    {
        if (m_StepSingal != null)
        {
            m_StepSingal.RemoveListener(OnStep);
        }
        base.RemoveListeners();
    }

    /// <summary>
    /// Shows the bar with the current step.
    /// </summary>
    public void InitTop()
    {
        gameObject.SetActive(true);
        UpdateMarks();
    }

    private void OnStep(int pStep)
    {
        m_CurStep = pStep;
        UpdateMarks();
    }

    private void UpdateMarks()
    {
        if (m_StepMarks == null)
        {
            return;
        }
        for (int i = 0; i < m_StepMarks.Length; i++)
        {
            if (m_StepMarks[i] != null)
            {
                m_StepMarks[i].SetActive(m_FirstStep + i <= m_CurStep);
            }
        }
    }
}
