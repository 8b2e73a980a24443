/*
 * One item in the cake list, made of a category and an index. It builds the item's UI name and
 * sprite name, and it picks the button type that creates its button. Static helpers format
 * resource names from an index padded to three digits.
 */
using UnityEngine;

public class CakeItemInfo
{
    public CakeCategory category;
    public int index;

    public CakeItemInfo(CakeCategory pCategory, int pIndex)
    {
        category = pCategory;
        index = pIndex;
    }

    public string GetUIName()
    {
        // For example, Ribbon and 3 give "Ribbon_3": the enum name with no padding, unlike the
        // sprite names.
        return category + "_" + index;
    }

    public string GetSpriteName()
    {
        return category.GetSpriteName(index);
    }

    public CakeItemButton CreateButton(Transform parent)
    {
        // Decoration3d, and any value not named in the cases, creates a CakeDecorationButton.
        switch (category)
        {
            case CakeCategory.Shape:
                return CakeShapeButton.CreateButton(parent, this);
            case CakeCategory.Frosting:
                return CakeFrostingButton.CreateButton(parent, this);
            case CakeCategory.Patten:
                return CakePattenButtom.CreateButton(parent, this);
            case CakeCategory.Ribbon:
                return CakeRibbonButton.CreateButton(parent, this);
            case CakeCategory.Topper:
                return CakeTopperButton.CreateButton(parent, this);
            default:
                return CakeDecorationButton.CreateButton(parent, this);
        }
    }

    public static string GetShapeName(int index)
    {
        // For example, 5 gives cake_shape_005.
        return string.Format("cake_shape_{0:D3}", index);
    }

    public static string GetTopperName(int index)
    {
        return string.Format("cake_topper_{0:D3}", index);
    }

    public static string GetDecorationName(int index)
    {
        return string.Format("cake_decoration_{0:D3}", index);
    }

    public static string GetPattenTextureName(int item)
    {
        return string.Format("cakedesign_patten_{0:D3}", item);
    }

    public static string GetPattenNormalName(int item)
    {
        // For the same item, this name matches GetPattenTextureName with _normal added.
        return string.Format("cakedesign_patten_{0:D3}_normal", item);
    }
}
