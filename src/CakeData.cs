using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The cake's tables (item counts, tiers per shape, colours) and the progress of one visit. The
/// finished cake is kept here for the wedding.
/// </summary>
public class CakeData
{
    private static CakeData s_Instance;

    // Pattern (tier) of each layer from the bottom, per shape.
    private static readonly int[][] s_ShapeLayers =
    {
        new[] { 1, 2, 3 }, new[] { 1, 2 }, new[] { 2, 3, 4 }, new[] { 1, 2, 3, 4 },
        new[] { 1, 3 }, new[] { 2, 4 }, new[] { 1, 2, 4 }, new[] { 2, 3 },
    };

    private static readonly int[] s_Counts = { 8, 9, 3, 6, 9, 9 };

    public static CakeData Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = new CakeData();
            }
            return s_Instance;
        }
    }

    public static CakeUIControl CakeUI { get; set; }

    private CakeControl m_Cake;

    // The finished cake outlives its scene: unparented, kept across loads and hidden until shown.
    public CakeControl Cake
    {
        get { return m_Cake; }
        set
        {
            m_Cake = value;
            if (value != null)
            {
                value.transform.SetParent(null);
                Object.DontDestroyOnLoad(value.gameObject);
                value.gameObject.SetActive(false);
            }
        }
    }

    public CakeFrostingRecord m_FrostingRecord = new CakeFrostingRecord();

    // Items per category in the list.
    public IDictionary<CakeCategory, int> m_UICount;

    private HashSet<CakeCategory> m_Finished = new HashSet<CakeCategory>();

    private CakeData()
    {
        InitScene();
    }

    public void InitFinishedData()
    {
        m_Finished.Clear();
    }

    public void InitScene()
    {
        m_UICount = new Dictionary<CakeCategory, int>();
        for (int i = 0; i < s_Counts.Length; i++)
        {
            m_UICount.Add((CakeCategory)i, s_Counts[i]);
        }
    }

    public void AddFinishedScore(CakeCategory category)
    {
        m_Finished.Add(category);
    }

    // The share of the six steps that were used.
    public float GetFinishedScore()
    {
        return m_Finished.Count / (float)s_Counts.Length;
    }

    public int GetCount(CakeCategory category)
    {
        return m_UICount[category];
    }

    public int GetRandomIndex(CakeCategory category)
    {
        return Random.Range(1, GetCount(category) + 1);
    }

    // The layer pattern 1..4 of a layer (1 = bottom) of a shape; -1 when the shape has no such layer.
    public static int GetShapeIndex(int layer, int shapeIndex)
    {
        if (shapeIndex < 1 || shapeIndex > s_ShapeLayers.Length)
        {
            return -1;
        }
        int[] layers = s_ShapeLayers[shapeIndex - 1];
        return layer >= 1 && layer <= layers.Length ? layers[layer - 1] : -1;
    }

    // H, S, L in r, g, b and the strength in a.
    public static Color GetFrostingColor(int index)
    {
        return new Color(((index - 1) * 0.11f) % 1f, 0.7f, 0.75f, 1f);
    }

    public static Color GetDecorateColor(int item, int color)
    {
        return new Color((item * 0.3f + color * 0.25f) % 1f, 0.8f, 0.55f, 1f);
    }
}

// The frosting colour on each layer.
public class CakeFrostingRecord
{
    private Dictionary<int, int> m_LayerColor = new Dictionary<int, int>();

    public void Clear()
    {
        m_LayerColor.Clear();
    }

    public void AddFinshed(int colorIndex, int layer)
    {
        m_LayerColor[layer] = colorIndex;
    }
}
