/*
 * Keeps the spa's working state on one scene object and publishes it, with the face controller and
 * particles, through statics set in Awake. Paint spots come from a fixed table copied into a
 * working list at each reset. Pimple progress is two lists of indices into m_PimplePos, and patch
 * progress is a count plus a nearest-slot lookup.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The spa's shared state, filled in Awake before any tool starts: the face controller, the
/// particles, and the face spots (head UV) each tool works on. m_CucumberPos are the eye slots in
/// the patches' parent.
/// </summary>
public class SpaData : MonoBehaviour
{
    public static SpaCharacterControl CharacterControl;
    public static SpaParticleControl Particle;
    public static SpaData Instance;

    /// <summary>
    /// Readonly and private, so a reset always restores these seven spots even after the working
    /// list has been emptied.
    /// </summary>
    private static readonly Vector2[] PaintPos =
    {
        new Vector2(0.3f, 0.8f), new Vector2(0.5f, 0.82f), new Vector2(0.7f, 0.8f), new Vector2(0.25f, 0.42f),
        new Vector2(0.5f, 0.45f), new Vector2(0.75f, 0.42f), new Vector2(0.5f, 0.12f),
    };

    public List<Vector2> m_PaintPosList = new List<Vector2>();

    /// <summary>
    /// The pimple lists store indices into this array, not positions.
    /// </summary>
    public Vector2[] m_PimplePos =
    {
        new Vector2(0.42f, 0.78f), new Vector2(0.6f, 0.84f), new Vector2(0.22f, 0.5f), new Vector2(0.8f, 0.48f),
        new Vector2(0.3f, 0.32f), new Vector2(0.7f, 0.3f), new Vector2(0.58f, 0.14f),
    };

    public List<int> m_PimpleData = new List<int>();
    public List<int> m_PimpleSwabData = new List<int>();

    /// <summary>
    /// Concealer has three spots and pouch six; each keeps its own finished marks.
    /// </summary>
    public SpaItemData m_ConcealerData = new SpaItemData(new Vector2(0.3f, 0.38f), new Vector2(0.7f, 0.38f), new Vector2(0.5f, 0.7f));

    public SpaItemData m_PouchData = new SpaItemData(
        new Vector2(0.3f, 0.52f), new Vector2(0.35f, 0.5f), new Vector2(0.4f, 0.52f),
        new Vector2(0.6f, 0.52f), new Vector2(0.65f, 0.5f), new Vector2(0.7f, 0.52f));

    [SerializeField]
    private Vector3[] m_CucumberPos = new Vector3[0];

    /// <summary>
    /// The mask step sets this to the number of pasted patches.
    /// </summary>
    public int m_CucumberCount;

    void Awake()
    {
        Instance = this;
        CharacterControl = GetComponentInChildren<SpaCharacterControl>(true);
        Particle = GetComponentInChildren<SpaParticleControl>(true);
        ResetPaintPos();
    }

    void OnDestroy()
    {
        // The check stops an older instance being destroyed from clearing the statics a newer one
        // set.
        if (Instance == this)
        {
            Instance = null;
            CharacterControl = null;
            Particle = null;
        }
    }

    /// <summary>
    /// Every cleanser or mask run starts with all its spots to cover.
    /// </summary>
    public void ResetPaintPos()
    {
        m_PaintPosList.Clear();
        m_PaintPosList.AddRange(PaintPos);
    }

    public bool InCucumberState()
    {
        return m_CucumberCount > 0;
    }

    public bool ContainsPimpleZhen(int pIndex)
    {
        return m_PimpleData.Contains(pIndex);
    }

    public bool ContainsPimpleSwab(int pIndex)
    {
        return m_PimpleSwabData.Contains(pIndex);
    }

    public void AddPimple(int pIndex)
    {
        // Repeated hits are ignored, so the list holds each spot at most once.
        if (!m_PimpleData.Contains(pIndex))
        {
            m_PimpleData.Add(pIndex);
        }
    }

    public void AddPimpleSwab(int pIndex)
    {
        if (!m_PimpleSwabData.Contains(pIndex))
        {
            m_PimpleSwabData.Add(pIndex);
        }
    }

    /// <summary>
    /// The eye slot nearest a dropped patch.
    /// </summary>
    public Vector3 GetCucumberNearPos(Vector3 pLocalPos)
    {
        // With no slots the drop point comes back unchanged. Squared distances order the same as
        // distances. Slots (-1,0,0) and (1,0,0) with a drop at (0.4,0,0) give 1.96 and 0.36, so
        // (1,0,0) wins. On a tie the earlier slot stays.
        Vector3 tBest = pLocalPos;
        float tBestDist = float.MaxValue;
        foreach (Vector3 tPos in m_CucumberPos)
        {
            float tDist = Vector3.SqrMagnitude(tPos - pLocalPos);
            if (tDist < tBestDist)
            {
                tBestDist = tDist;
                tBest = tPos;
            }
        }
        return tBest;
    }
}
