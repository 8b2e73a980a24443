using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// UV spots one spa tool must reach, and which of them it has reached. Clear forgets only the
/// reached marks; the spots stay.
/// </summary>
[Serializable]
public class SpaItemData
{
    public List<Vector2> m_PosData = new List<Vector2>();

    private List<int> m_Finished = new List<int>();

    public SpaItemData(params Vector2[] pPositions)
    {
        m_PosData.AddRange(pPositions);
    }

    public void AddFinished(int pIndex)
    {
        if (!m_Finished.Contains(pIndex))
        {
            m_Finished.Add(pIndex);
        }
    }

    public bool IsFinished(int pIndex)
    {
        return m_Finished.Contains(pIndex);
    }

    public bool IsAllFinished()
    {
        return m_Finished.Count >= m_PosData.Count;
    }

    public void Clear()
    {
        m_Finished.Clear();
    }
}
