using UnityEngine;
using TabTale;

/// <summary>
/// A tab of HairSalonToggleGroup: 0 shows the dyes, 1 the combs. Tapping the tab that is off ends
/// the tool shown (Comb leads to Dye, Dye to Comb), which brings up this tab's tool.
/// </summary>
public class HairSalonToggleBtn : CCButton
{
    [Inject]
    public HairSalonToNextStepSignal toNextStepSignal { get; set; }
    [Inject]
    public HairSalonToggleChangeSignal toggleChangeSignal { get; set; }

    public GameObject onMark;

    private bool m_IsOn;

    public void SetOn(bool isOn)
    {
        m_IsOn = isOn;
        onMark.SetActive(isOn);
    }

    protected override void OnButtonClick()
    {
        if (m_IsOn)
        {
            return;
        }
        base.OnButtonClick();
        int tIndex = GetComponentInParent<HairSalonToggleGroup>().toggleList.IndexOf(this);
        toggleChangeSignal.Dispatch(tIndex, true);
        toNextStepSignal.Dispatch(tIndex == 0 ? HairSalonStepType.Comb : HairSalonStepType.Dye);
    }
}
