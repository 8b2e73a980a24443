using TabTale.Zenmenia;

/// <summary>
/// Idle of the gown design scene: every clip goes back to standby 02, the pose in which the scene
/// lets the next requested clip play.
/// </summary>
public class GownDesignAnimData : ISceneAnimationData
{
	public CCAnimationData GetNextAnimData()
	{
		return GameData.Instance.CA_GownDesign_StandBy02;
	}

	public CCAnimationData GetTouchData(CharacterPart part)
	{
		return null;
	}
}
