/*
 * Records each finished item once and scores the set against a total.
 */
using System.Collections.Generic;
using UnityEngine;

public class SceneProcessData<T>
{
    private HashSet<T> m_Finished = new HashSet<T>();

    public void AddFinished(T pItem)
    {
        m_Finished.Add(pItem);
    }

    /// <summary>
    /// Distinct finished items over pTotal, clamped to 0..1.
    /// </summary>
    public float GetFinishedScore(int pTotal)
    {
        // A total of 0 or less scores 0. For example, 3 distinct items over 4 give 0.75, and 5
        // over 4 are clamped to 1.
        if (pTotal <= 0)
        {
            return 0f;
        }
        return Mathf.Clamp01((float)m_Finished.Count / pTotal);
    }
}
