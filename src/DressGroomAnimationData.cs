using System.Collections.Generic;
using TabTale.Zenmenia;

public class DressGroomAnimationData : ISceneAnimationData
{
	#region Private members
	CCAnimationData m_basicData;
	List<CCAnimationData> m_PoseData;
	#endregion

	int random_count;

	public DressGroomAnimationData()
	{
		Init();
	}

	void Init()
	{
		GameData gameData = GameData.Instance;
		m_basicData = gameData.CA_Groom_Dress_Standby;
		m_PoseData = new List<CCAnimationData>{ gameData.CA_Groom_Dress_Pose_02 };
	}

	public CCAnimationData GetNextAnimData()
	{
		// Each call while random_count is positive returns standby and uses one count; at zero the
		// pose plays and 2 or 3 standby clips are counted to follow it.
		if(random_count > 0)
		{
			random_count--;
			return m_basicData;
		}
		random_count = UnityEngine.Random.Range(2, 4);
		return m_PoseData[0];
	}

	public CCAnimationData GetTouchData(CharacterPart part )
	{
		return null;
	}
}
