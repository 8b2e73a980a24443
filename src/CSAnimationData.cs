/*
 * Chooses the photo-shoot characters' clips. While standby is enabled, GetNextAnimData returns
 * only the standby clip and leaves the queue and repeat flag untouched. After
 * SetStanbyEnable(false), it plays the three photo poses in shuffled rounds and returns each pose
 * twice in a row. RandomList builds each round so that the pose just played is never first in the
 * next round.
 */
using System.Collections.Generic;
using TabTale;
using TabTale.Zenmenia;
using UnityEngine;

public class CSAnimationData : ISceneAnimationData
{
    private List<CCAnimationData> m_RandomData = new List<CCAnimationData>();
    private List<CCAnimationData> m_PoseData;
    private CCAnimationData m_LastAnimation;
    private CCAnimationData m_StandBy;

    /// <summary>
    /// Starts true, so callers get only standby until SetStanbyEnable(false) is called.
    /// </summary>
    private bool m_StandByEnable = true;

    private bool m_repeat;

    public CSAnimationData()
    {
        Init();
    }

    private void Init()
    {
        GameData gameData = GameData.Instance;

        m_PoseData = new List<CCAnimationData>()
        {
            gameData.CA_Photo_02,
            gameData.CA_Photo_03,
            gameData.CA_Photo_01,
        };

        m_StandBy = gameData.CA_Photo_StandBy;
    }

    public void SetStanbyEnable(bool enable)
    {
        m_StandByEnable = enable;
        // Clearing the flag makes the first call after a toggle dequeue a fresh pose instead of
        // replaying m_LastAnimation.
        m_repeat = false;
    }

    public CCAnimationData GetNextAnimData()
    {
        // Checked before the repeat flag, so enabling standby pauses the pose rotation exactly
        // where it was.
        if (m_StandByEnable)
        {
            return m_StandBy;
        }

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
        // Works on a copy so m_PoseData keeps all poses for later rounds.
        List<CCAnimationData> newRandomData = new List<CCAnimationData>(m_PoseData.ToArray());
        if (m_LastAnimation != null)
        {
            newRandomData.Remove(m_LastAnimation);
        }
        
        m_RandomData.Clear();

        int count_up = newRandomData.Count;
        // Each drawn entry is removed from the copy, so every remaining pose appears exactly once
        // in the round.
        for (int i = 0; i < count_up; i++)
        {
            CCAnimationData aniData = newRandomData.GetRandomItem();
            m_RandomData.Add(aniData);
            newRandomData.Remove(aniData);
        }

        if (m_LastAnimation != null)
        {
            // This case covers a pose list holding only the last clip, where the shuffled part is
            // empty.
            if (m_RandomData.Count == 0)
            {
                m_RandomData.Add(m_LastAnimation);
            }
            else
            {
                // The start index 1 keeps the last pose out of the first slot. With two shuffled
                // poses, Range(1, 2) can only return 1, so after 01 a round is like [03, 01, 02].
                int pos = Random.Range(1, m_RandomData.Count);
                m_RandomData.Insert(pos, m_LastAnimation);
            }
        }
    }
}
