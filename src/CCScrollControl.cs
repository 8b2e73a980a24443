using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A scroll list: a ScrollRect whose content is a GridLayoutGroup of item buttons. Clear empties
/// the grid, InitSize sizes the content to its items so the list scrolls over all of them.
/// </summary>
public class CCScrollControl : MonoBehaviour
{
    [SerializeField]
    private GridLayoutGroup m_GridGroup;

    [SerializeField]
    private ScrollRect m_ScrollRect;

    public GridLayoutGroup GridGroup
    {
        get
        {
            if (m_GridGroup == null)
            {
                m_GridGroup = GetComponentInChildren<GridLayoutGroup>(true);
            }
            return m_GridGroup;
        }
    }

    public ScrollRect ScrollRect
    {
        get
        {
            if (m_ScrollRect == null)
            {
                m_ScrollRect = GetComponentInChildren<ScrollRect>(true);
            }
            return m_ScrollRect;
        }
    }

    /// <summary>
    /// Removes every item at once (they are destroyed at the end of the frame).
    /// </summary>
    public void Clear()
    {
        Transform tGrid = GridGroup.transform;
        for (int i = tGrid.childCount - 1; i >= 0; i--)
        {
            Transform tChild = tGrid.GetChild(i);
            tChild.SetParent(null, false);
            Destroy(tChild.gameObject);
        }
    }

    /// <summary>
    /// Sizes the grid to hold its active items: its height for a vertical list, its width for a
    /// horizontal one.
    /// </summary>
    public void InitSize()
    {
        GridLayoutGroup tGrid = GridGroup;
        RectTransform tRect = tGrid.transform as RectTransform;
        if (tRect == null)
        {
            return;
        }

        int tCount = 0;
        foreach (Transform tChild in tGrid.transform)
        {
            if (tChild.gameObject.activeSelf)
            {
                tCount++;
            }
        }

        Vector2 tCell = tGrid.cellSize;
        Vector2 tSpacing = tGrid.spacing;
        RectOffset tPadding = tGrid.padding;
        int tLeft = tPadding != null ? tPadding.left : 0;
        int tRight = tPadding != null ? tPadding.right : 0;
        int tTop = tPadding != null ? tPadding.top : 0;
        int tBottom = tPadding != null ? tPadding.bottom : 0;
        Vector2 tSize = tRect.sizeDelta;

        bool tHorizontal = ScrollRect != null && ScrollRect.horizontal && !ScrollRect.vertical;
        if (tHorizontal)
        {
            float tHeight = tRect.rect.height - tTop - tBottom;
            int tRows = Mathf.Max(1, Mathf.FloorToInt((tHeight + tSpacing.y) / (tCell.y + tSpacing.y)));
            int tColumns = (tCount + tRows - 1) / tRows;
            tSize.x = tLeft + tRight + tColumns * tCell.x + Mathf.Max(0, tColumns - 1) * tSpacing.x;
        }
        else
        {
            float tWidth = tRect.rect.width - tLeft - tRight;
            int tColumns = Mathf.Max(1, Mathf.FloorToInt((tWidth + tSpacing.x) / (tCell.x + tSpacing.x)));
            int tRows = (tCount + tColumns - 1) / tColumns;
            tSize.y = tTop + tBottom + tRows * tCell.y + Mathf.Max(0, tRows - 1) * tSpacing.y;
        }
        tRect.sizeDelta = tSize;
    }

    public void SetGridEnable(bool pEnable)
    {
        GridGroup.enabled = pEnable;
    }
}
