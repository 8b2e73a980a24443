/*
 * Orders the cake design steps and supplies per-category list data: the neighbouring step, each
 * item's sprite name and the grid layout. GetNext and GetPre use enum arithmetic and s_SpriteNames
 * is indexed by the enum value, so the declaration order must not change.
 */
using UnityEngine;

// In the order the scene steps through them.
public enum CakeCategory
{
    Shape,
    Frosting,
    Patten,
    Ribbon,
    Topper,
    Decoration3d
}

public static class CakeCategoryExtentions
{
    /// <summary>
    /// One name for each category, in enum order; Patten maps to decoration_2d.
    /// </summary>
    private static readonly string[] s_SpriteNames = { "shape", "frosting", "decoration_2d", "ribbon", "topper", "decoration_3d" };

    public static CakeCategory GetNext(this CakeCategory category)
    {
        // The last step stays put: Topper goes to Decoration3d, and Decoration3d goes to itself.
        return category == CakeCategory.Decoration3d ? category : category + 1;
    }

    public static CakeCategory GetPre(this CakeCategory category)
    {
        return category == CakeCategory.Shape ? category : category - 1;
    }

    // Example: Ribbon 3 gives cakedesign_ribbon_003, Patten 102 gives cakedesign_decoration_2d_102.
    public static string GetSpriteName(this CakeCategory category, int index)
    {
        // The D3 format pads to at least three digits, so 1000 keeps all four.
        return string.Format("cakedesign_{0}_{1:D3}", s_SpriteNames[(int)category], index);
    }

    public static GridInfo GetGridInfo(CakeCategory category)
    {
        GridInfo info = new GridInfo();
        info.padding = new RectOffset(0, 0, 20, 20);
        // Patten cells are 120 high instead of 160.
        info.cellSize = category == CakeCategory.Patten ? new Vector2(174f, 120f) : new Vector2(174f, 160f);
        info.spacing = new Vector2(0f, 10f);
        return info;
    }

    // Every cake item is dragged onto the cake.
    public static bool GetDragEnable(CakeCategory category)
    {
        return true;
    }
}
