/*
 * Supplies the bride-dressing scene with animation clips, alternating the standby clip with a
 * random pose. LastAnimData can seed the previous clip, and GetNextAnimData records each pick.
 */
using System.Collections.Generic;
using UnityEngine;
using TabTale.Zenmenia;

public class DressBrideAnimationData : ISceneAnimationData 
{
	private List<CCAnimationData> m_basicData = null;
	private List<CCAnimationData> m_PoseData = null;

	private int random_count = 0;

	public DressBrideAnimationData()
	{
		this.Init();
	}

	private void Init()
	{
		GameData gameData = GameData.Instance;

		// GetNextAnimData returns index 0 after any non-standby clip, so the standby clip must
		// stay first.
		this.m_basicData = new List<CCAnimationData>()
		{
			gameData.CA_GownDesign_StandBy02,
			gameData.CA_GownDesign_Pose3,
            gameData.CA_GownDesign_Pose4
		};
	}

	private CCAnimationData m_lastData = null;
	public void LastAnimData(CCAnimationData lastData)
	{
		this.m_lastData = lastData;
	}


	public CCAnimationData GetNextAnimData()
	{
        int randomno = 0;

        if (this.m_lastData != GameData.Instance.CA_GownDesign_StandBy02)
        {
            randomno = 0;
        } else
        {
            // Unity's integer Random.Range excludes its maximum, so with three clips this gives 1
            // or 2, a pose and never standby.
            randomno = Random.Range(1, this.m_basicData.Count);
        }
        this.m_lastData = this.m_basicData[randomno];

        return this.m_basicData[randomno];
	}

	public CCAnimationData GetTouchData(CharacterPart part)
	{
		return null;
	}

}
