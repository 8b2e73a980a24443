/*
 * Hands out a bride character's idle clips from the game data singleton: four standby clips, then
 * one random pose, repeating, with a static flag recording which kind came last.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using TabTale.Zenmenia;

public class FaceMorphBrideAnimData : ISceneAnimationData
{
    List <CCAnimationData > m_basicData;
	List <CCAnimationData > m_PoseData;
    int    m_StandPlayTime = 0; 
	public FaceMorphBrideAnimData()
	{
		Init ();
	}
	
	/// <summary>
	/// Static, so shared across every instance; whichever getter ran last sets it.
	/// </summary>
	public static bool isPlayStand = false;

	void Init()
	{
        TabTale.Zenmenia.GameData data = TabTale.Zenmenia.GameData.Instance;
        m_basicData  =  new List<CCAnimationData>() { data.CA_Spa_Standby }; 
		m_PoseData = new List <CCAnimationData>() { data.CA_Face_Happysee, data.CA_Face_Hi, data.CA_Face_Look }; 
	}

    public CCAnimationData GetNextAnimData()
    {
        // Counts 0 to 3 pass, giving four standby clips before the fifth call resets and picks a
        // pose.
        if (m_StandPlayTime <= 3)
        {
            isPlayStand = true;
            m_StandPlayTime += 1;
            int stIndex = UnityEngine.Random.Range(0,m_basicData.Count);

            return m_basicData [stIndex];
        }
        m_StandPlayTime = 0; 
        return GetPoseAnimData();
    }

	public CCAnimationData GetTouchData( CharacterPart part)
	{
        // Returns the same standby clip for every part.
        return TabTale.Zenmenia.GameData.Instance.CA_Spa_Standby;
    }

	public CCAnimationData GetPoseAnimData()
	{
		isPlayStand = false;
		int tpIndex = UnityEngine.Random.Range(0,m_PoseData.Count);
		return m_PoseData [tpIndex];
	}
}
