/*
 * Supplies the flower girl's animation clips from the shared game data, alternating a random pose
 * with runs of stand-by clips; touches play nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class WeddingFlowerGirlAnimData : ISceneAnimationData
{
    List<CCAnimationData> m_basicData;
    List<CCAnimationData> m_PoseData;
    int random_count;
    public WeddingFlowerGirlAnimData()
    {
        Init();
    }

    void Init()
    {
        var data = TabTale.Zenmenia.GameData.Instance;
        m_basicData = new List<CCAnimationData>() { data.CA_FlowerGirl_StandBy };
        m_PoseData = new List<CCAnimationData>() { data.CA_FlowerGirl_Pose3, data.CA_FlowerGirl_Pose4 };
    }


    public CCAnimationData GetNextAnimData()
    {
        // random_count starts at zero, so the first call returns a pose.
        if (random_count <= 0)
        {
            // Integer Range excludes the max, so 2 or 3 stand-by clips follow each pose.
            random_count = Random.Range(2, 4);
            int index = Random.Range(0, m_PoseData.Count);
            return m_PoseData[index];
        }
        else
        {
            random_count--;
            int index = Random.Range(0, m_basicData.Count);
            return m_basicData[index];
        }
    }

    public CCAnimationData GetTouchData(CharacterPart part)
    {
        // No part triggers a touch animation.
        return null;
    }

    public CCAnimationData GetPoseData()
    {
        // Init fills two poses, so this only matters if the list is changed.
        if (m_PoseData.Count == 0)
        {
            return null;
        }
        return m_PoseData[Random.Range(0, m_PoseData.Count)];
    }
}
