using System.Collections.Generic;

/// <summary>
/// Scene controller for the spa: counts the steps the tools report, shows the next button once all
/// six are done, and on next records the progress, takes the wedding book picture and goes back to
/// the map.
/// </summary>
public class SpaSceneManager : CCSceneBase
{
    private const int StepTotal = 6;

    public CCButton nextBtn;

    [Inject]
    public SpaNextSignal m_NextSignal { get; set; }

    private HashSet<SpaCategory> m_Steps = new HashSet<SpaCategory>();

    protected override void AddListeners()
    {
        base.AddListeners();
        m_NextSignal.AddListener(OnStepDone);
    }

    protected override void RemoveListeners()
    {
        base.RemoveListeners();
        m_NextSignal.RemoveListener(OnStepDone);
    }

    protected override void PlayStart()
    {
        base.PlayStart();
        nextBtn.gameObject.SetActive(false);
    }

    private void OnStepDone(SpaCategory category)
    {
        m_Steps.Add(category);
        if (m_Steps.Count == StepTotal)
        {
            nextBtn.gameObject.SetActive(true);
        }
    }

    protected override void OnButtonClick(CCButton button)
    {
        base.OnButtonClick(button);
        if (button.ButtonID == GameButtonID.Scene_Next)
        {
            WeddingScoreData.Instance.UpdateProgress(GameSceneID.Spa, m_Steps.Count * 1f / StepTotal);
            CharacterSnapshotControl.ShotSpaScene();
            CCBehavior.SetSceneState(SceneEnterEventType.From_Done_Click, GameSceneID.Map);
            GameMainController.EnterScene(GameSceneID.Map);
        }
    }
}
