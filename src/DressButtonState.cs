/// <summary>
/// Button state control that adds nothing beyond its base lock update.
/// </summary>
public class DressButtonState : ButtonStateControl
{
	protected override void UpdateLockState()
	{
		base.UpdateLockState();
	}
}
