using UnityEngine;

public static class RectTransformExtensions
{
    /// <summary>
    /// Resizes the rect to pSize around its pivot, whatever its anchors.
    /// </summary>
    public static void SetSize(this RectTransform trans, Vector2 pSize)
    {
        Vector2 oldSize = trans.rect.size;
        Vector2 deltaSize = pSize - oldSize;
        Vector2 pivot = trans.pivot;
        trans.offsetMin = trans.offsetMin - new Vector2(deltaSize.x * pivot.x, deltaSize.y * pivot.y);
        trans.offsetMax = trans.offsetMax + new Vector2(deltaSize.x * (1f - pivot.x), deltaSize.y * (1f - pivot.y));
    }

    public static float GetHeight(this RectTransform trans)
    {
        return trans.rect.height;
    }
}
