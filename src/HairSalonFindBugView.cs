using TabTale;

/// <summary>
/// The bug hunt popup ("HairSalonFindBug"). The count of hit bugs starts again at each opening;
/// when the bugs call doneExit the comb step is done and the popup closes. Closing lets the comb
/// show the bugs again.
/// </summary>
public class HairSalonFindBugView : CCPopupView
{
    [Inject]
    public HairSalonToNextStepSignal toNextStepSignal { get; set; }
    [Inject]
    public HairSalonBacteriaCombResetSignal resetSignal { get; set; }

    private bool m_Done;

    protected override void Init()
    {
        base.Init();
        HairSalonData.Instance.hitBugs = 0;
    }

    public void doneExit()
    {
        if (m_Done)
        {
            return;
        }
        m_Done = true;
        toNextStepSignal.Dispatch(HairSalonStepType.Bacteria_comb);
        ClosePopup();
    }

    protected override void PlayEnd()
    {
        base.PlayEnd();
        resetSignal.Dispatch();
    }
}
