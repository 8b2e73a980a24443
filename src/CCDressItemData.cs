using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// One wearable item: the dress-up set it belongs to, its slot, its number (1-based) and its
/// colour (1-based). A value type, so every holder keeps its own copy; two items are equal when
/// scene, category, item and colour agree (the hair dye does not count).
/// ToString gives "Scene,Category,item,colour,r,g,b,a" and the string constructor reads it back.
/// </summary>
[Serializable]
public struct CCDressItemData : IEquatable<CCDressItemData>
{
    public DressType scene;
    public DressCategory category;
    public int itemIndex;
    public int colorIndex;
    /// <summary>
    /// The dye on a hair item; alpha 0 means no dye applied yet.
    /// </summary>
    public Color hairColor;

    public CCDressItemData(DressType _scene, DressCategory _category, int _itemIndex, int _colorIndex)
    {
        scene = _scene;
        category = _category;
        itemIndex = _itemIndex;
        colorIndex = _colorIndex;
        hairColor = new Color(0f, 0f, 0f, 0f);
    }

    /// <summary>
    /// Reads the text made by ToString. Text that is not such a description gives the empty item
    /// (category None).
    /// </summary>
    public CCDressItemData(string desc)
    {
        scene = DressType.Bridge;
        category = DressCategory.None;
        itemIndex = 0;
        colorIndex = 0;
        hairColor = new Color(0f, 0f, 0f, 0f);

        if (string.IsNullOrEmpty(desc))
        {
            return;
        }
        string[] parts = desc.Split(',');
        if (parts.Length < 4)
        {
            Debug.LogError("CCDressItemData: bad description " + desc);
            return;
        }
        DressType tScene;
        DressCategory tCategory;
        int tItem;
        int tColor;
        if (!Enum.TryParse(parts[0].Trim(), out tScene) || !Enum.TryParse(parts[1].Trim(), out tCategory)
            || !int.TryParse(parts[2], NumberStyles.Integer, CultureInfo.InvariantCulture, out tItem)
            || !int.TryParse(parts[3], NumberStyles.Integer, CultureInfo.InvariantCulture, out tColor))
        {
            Debug.LogError("CCDressItemData: bad description " + desc);
            return;
        }
        scene = tScene;
        category = tCategory;
        itemIndex = tItem;
        colorIndex = tColor;
        if (parts.Length >= 8)
        {
            float[] c = new float[4];
            for (int i = 0; i < 4; i++)
            {
                float.TryParse(parts[4 + i], NumberStyles.Float, CultureInfo.InvariantCulture, out c[i]);
            }
            hairColor = new Color(c[0], c[1], c[2], c[3]);
        }
    }

    /// <summary>
    /// e.g. "bridge_dress_003_color_002": the item's colour variant, also its object's name.
    /// </summary>
    public string GetDressItemName()
    {
        return string.Format("{0}_{1}_{2:D3}_color_{3:D3}", scene.Get(), category.Get(), itemIndex, colorIndex);
    }

    /// <summary>
    /// The list icon, a prefab and a sprite of the same name, e.g.
    /// "UI/bridge/dress/DUICON_bridge_dress_003_color_002".
    /// </summary>
    public string GetDressIconPath()
    {
        return string.Format("UI/{0}/{1}/DUICON_{2}", scene.Get(), category.Get(), GetDressItemName());
    }

    /// <summary>
    /// True for another item of the same slot (the one to deselect when this is picked).
    /// </summary>
    public bool IsDiffType(CCDressItemData other)
    {
        return category == other.category && !Equals(other);
    }

    public bool Equals(CCDressItemData other)
    {
        return scene == other.scene && category == other.category && itemIndex == other.itemIndex
            && colorIndex == other.colorIndex;
    }

    public override bool Equals(object obj)
    {
        return obj is CCDressItemData && Equals((CCDressItemData)obj);
    }

    public override int GetHashCode()
    {
        return HashCode.Combine((int)scene, (int)category, itemIndex, colorIndex);
    }

    public static bool operator ==(CCDressItemData left, CCDressItemData right)
    {
        return left.Equals(right);
    }

    public static bool operator !=(CCDressItemData left, CCDressItemData right)
    {
        return !left.Equals(right);
    }

    public override string ToString()
    {
        return string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3},{4},{5},{6},{7}", scene, category,
            itemIndex, colorIndex, hairColor.r, hairColor.g, hairColor.b, hairColor.a);
    }
}
