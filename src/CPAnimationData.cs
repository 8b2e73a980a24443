/*
 * Feeds the cover-page characters a looping animation queue. The queue holds 3 or 4 standby clips
 * followed by the kiss pose, and it is rebuilt whenever it runs empty. GetNextAnimData hands out
 * every clip it dequeues twice in a row: once on the dequeuing call and again on the next call.
 */
using System.Collections.Generic;
using TabTale.Zenmenia;
using UnityEngine;

public class CPAnimationData : ISceneAnimationData
{
    private List<CCAnimationData> m_RandomData = new List<CCAnimationData>();
    private List<CCAnimationData> m_PoseData;
    private CCAnimationData m_LastAnimation;
    private CCAnimationData m_StandBy;

    /// <summary>
    /// Toggles on each GetNextAnimData call; true means the next call returns m_LastAnimation again
    /// instead of dequeuing.
    /// </summary>
    private bool m_repeat;

    public CPAnimationData()
    {
        Init();
    }

    private void Init()
    {
        GameData gameData = GameData.Instance;
        m_PoseData = new List<CCAnimationData>()
        {
            gameData.CA_Coverpage_Kiss
        };
        m_StandBy = gameData.CA_Coverpage_Standby;
    }

    public CCAnimationData GetNextAnimData()
    {
        // Even calls replay the previous clip. With a queue of three standbys the output runs
        // S,S,S,S,S,S,K,K and then refills.
        if (m_repeat)
        {
            m_repeat = false;
            return m_LastAnimation;
        }
        else
        {
            if (!m_repeat)
            {
                m_repeat = true;
            }
        }

        // The queue is only refilled when fully drained, so a new random count is drawn once per
        // cycle.
        if (m_RandomData.Count == 0)
        {
            RandomList();
        }
        CCAnimationData data = m_RandomData[0];
        m_LastAnimation = data;
        m_RandomData.Remove(data);
        return data;
    }

    public CCAnimationData GetTouchData(CharacterPart part)
    {
        return GameData.Instance.CA_Touch;
    }

    private void RandomList()
    {
        m_RandomData.Clear();
        // The integer overload of Random.Range excludes the upper bound, so count is 3 or 4.
        int count = UnityEngine.Random.Range(3, 5);

        for (int i = 0; i < count; i++)
        {
            m_RandomData.Add(m_StandBy);
        }

        m_RandomData.Add(m_PoseData[0]);
    }
}
