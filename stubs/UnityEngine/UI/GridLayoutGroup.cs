// Stand-in for Unity UI: GridLayoutGroup, puts its active children in cells (Unity's placement rules).
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class GridLayoutGroup : LayoutGroup
    {
        public enum Corner
        {
            UpperLeft = 0,
        }

        public enum Axis
        {
            Horizontal = 0,
        }

        public enum Constraint
        {
            Flexible = 0,
            FixedColumnCount = 1
        }

        [SerializeField] protected Corner m_StartCorner = Corner.UpperLeft;
        [SerializeField] protected Axis m_StartAxis = Axis.Horizontal;
        [SerializeField] protected Vector2 m_CellSize = new Vector2(100f, 100f);
        [SerializeField] protected Vector2 m_Spacing = Vector2.zero;
        [SerializeField] protected Constraint m_Constraint = Constraint.Flexible;
        [SerializeField] protected int m_ConstraintCount = 2;

        public Vector2 cellSize
        {
            get { return m_CellSize; }
            set { m_CellSize = value; SetDirty(); }
        }

        public Vector2 spacing
        {
            get { return m_Spacing; }
            set { m_Spacing = value; SetDirty(); }
        }

        public Constraint constraint
        {
            get { return m_Constraint; }
            set { m_Constraint = value; SetDirty(); }
        }

        public int constraintCount
        {
            get { return m_ConstraintCount; }
            set { m_ConstraintCount = Mathf.Max(1, value); SetDirty(); }
        }

        private int FlexibleCount(int axis)
        {
            float cell = m_CellSize[axis] + m_Spacing[axis];
            if (cell <= 0f)
            {
                return int.MaxValue;
            }
            float inner = rectTransform.rect.size[axis] - (axis == 0 ? m_Padding.horizontal : m_Padding.vertical);
            return Mathf.Max(1, Mathf.FloorToInt((inner + m_Spacing[axis] + 0.001f) / cell));
        }

        protected override void SetLayout(List<RectTransform> children, int axis)
        {
            int count = children.Count;
            if (axis == 0)
            {
                foreach (RectTransform child in children)
                {
                    child.anchorMin = Vector2.up;
                    child.anchorMax = Vector2.up;
                    child.sizeDelta = m_CellSize;
                }
                return;
            }
            int cellCountX = 1;
            int cellCountY = 1;
            if (m_Constraint == Constraint.FixedColumnCount)
            {
                cellCountX = m_ConstraintCount;
                if (count > cellCountX)
                {
                    cellCountY = count / cellCountX + (count % cellCountX > 0 ? 1 : 0);
                }
            }
            else
            {
                cellCountX = FlexibleCount(0);
                cellCountY = FlexibleCount(1);
            }
            int cornerX = (int)m_StartCorner % 2;
            int cornerY = (int)m_StartCorner / 2;
            int cellsPerMainAxis;
            int actualCellCountX;
            int actualCellCountY;
            if (m_StartAxis == Axis.Horizontal)
            {
                cellsPerMainAxis = cellCountX;
                actualCellCountX = Mathf.Clamp(cellCountX, 1, count);
                actualCellCountY = Mathf.Clamp(cellCountY, 1, Mathf.CeilToInt(count / (float)cellsPerMainAxis));
            }
            else
            {
                cellsPerMainAxis = cellCountY;
                actualCellCountY = Mathf.Clamp(cellCountY, 1, count);
                actualCellCountX = Mathf.Clamp(cellCountX, 1, Mathf.CeilToInt(count / (float)cellsPerMainAxis));
            }
            Vector2 requiredSpace = new Vector2(
                actualCellCountX * m_CellSize.x + (actualCellCountX - 1) * m_Spacing.x,
                actualCellCountY * m_CellSize.y + (actualCellCountY - 1) * m_Spacing.y);
            Vector2 startOffset = new Vector2(GetStartOffset(0, requiredSpace.x), GetStartOffset(1, requiredSpace.y));
            for (int i = 0; i < count; i++)
            {
                int positionX = m_StartAxis == Axis.Horizontal ? i % cellsPerMainAxis : i / cellsPerMainAxis;
                int positionY = m_StartAxis == Axis.Horizontal ? i / cellsPerMainAxis : i % cellsPerMainAxis;
                if (cornerX == 1)
                {
                    positionX = actualCellCountX - 1 - positionX;
                }
                if (cornerY == 1)
                {
                    positionY = actualCellCountY - 1 - positionY;
                }
                SetChildAlongAxis(children[i], 0, startOffset.x + (m_CellSize.x + m_Spacing.x) * positionX, m_CellSize.x);
                SetChildAlongAxis(children[i], 1, startOffset.y + (m_CellSize.y + m_Spacing.y) * positionY, m_CellSize.y);
            }
        }
    }
}
