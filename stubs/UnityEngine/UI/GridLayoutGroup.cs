// Stand-in for Unity UI: GridLayoutGroup, puts its active children in cells from the upper left, row by row.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class GridLayoutGroup : LayoutGroup
    {
        /// <summary>
        /// Unity also has FixedRowCount = 2; here only flexible and fixed-column grids exist, and
        /// there is no startCorner, startAxis or childAlignment, so the grid always starts at the
        /// upper left, row by row.
        /// </summary>
        public enum Constraint
        {
            Flexible = 0,
            FixedColumnCount = 1
        }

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
            int columns = m_Constraint == Constraint.FixedColumnCount ? m_ConstraintCount : FlexibleCount(0);
            for (int i = 0; i < count; i++)
            {
                SetChildAlongAxis(children[i], 0, m_Padding.left + (m_CellSize.x + m_Spacing.x) * (i % columns), m_CellSize.x);
                SetChildAlongAxis(children[i], 1, m_Padding.top + (m_CellSize.y + m_Spacing.y) * (i / columns), m_CellSize.y);
            }
        }
    }
}
