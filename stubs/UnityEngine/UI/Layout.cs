// Stand-in for Unity UI: RectOffset, LayoutGroup, LayoutRebuilder.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    [Serializable]
    public class RectOffset
    {
        public int left;
        public int right;
        public int top;
        public int bottom;

        public RectOffset()
        {
        }

        public RectOffset(int left, int right, int top, int bottom)
        {
            this.left = left;
            this.right = right;
            this.top = top;
            this.bottom = bottom;
        }

        public int horizontal
        {
            get { return left + right; }
        }

        public int vertical
        {
            get { return top + bottom; }
        }

        public override string ToString()
        {
            return string.Format("RectOffset (l:{0} r:{1} t:{2} b:{3})", left, right, top, bottom);
        }
    }
}

namespace UnityEngine.UI
{
    // Lays out its active children; done again when they, the settings or its own size change (checked each LateUpdate).
    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : UIBehaviour
    {
        [SerializeField] protected RectOffset m_Padding = new RectOffset();

        [NonSerialized] private List<RectTransform> m_LastChildren;
        [NonSerialized] private Vector2 m_LastSize;
        [NonSerialized] private bool m_Dirty = true;

        public RectOffset padding
        {
            get { return m_Padding; }
            set { m_Padding = value; SetDirty(); }
        }

        protected RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }

        protected void SetDirty()
        {
            m_Dirty = true;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            SetDirty();
            RebuildIfChanged();
        }

        protected virtual void LateUpdate()
        {
            RebuildIfChanged();
        }

        // The active children that take part in the layout, in sibling order.
        protected List<RectTransform> RectChildren()
        {
            // Unity also leaves out children whose layout element asks to be ignored by layout;
            // this stub has no such check.
            List<RectTransform> result = new List<RectTransform>();
            for (int i = 0; i < transform.childCount; i++)
            {
                RectTransform child = transform.GetChild(i) as RectTransform;
                if (child == null || !child.gameObject.activeInHierarchy)
                {
                    continue;
                }
                result.Add(child);
            }
            return result;
        }

        internal void RebuildIfChanged()
        {
            if (!isActiveAndEnabled || rectTransform == null)
            {
                return;
            }
            List<RectTransform> children = RectChildren();
            bool same = !m_Dirty && m_LastChildren != null && children.Count == m_LastChildren.Count && rectTransform.rect.size == m_LastSize;
            for (int i = 0; same && i < children.Count; i++)
            {
                same = children[i] == m_LastChildren[i];
            }
            if (!same)
            {
                Rebuild();
            }
        }

        internal void Rebuild()
        {
            RectTransform rt = rectTransform;
            if (rt == null)
            {
                return;
            }
            List<RectTransform> children = RectChildren();
            for (int axis = 0; axis < 2; axis++)
            {
                SetLayout(children, axis);
            }
            m_LastChildren = children;
            m_LastSize = rt.rect.size;
            m_Dirty = false;
        }

        protected abstract void SetLayout(List<RectTransform> children, int axis);

        // Anchors the child to the top-left corner and puts it pos units from the left (x) or top (y) edge.
        protected static void SetChildAlongAxis(RectTransform rect, int axis, float pos, float size)
        {
            rect.anchorMin = Vector2.up;
            rect.anchorMax = Vector2.up;
            Vector2 sizeDelta = rect.sizeDelta;
            sizeDelta[axis] = size;
            rect.sizeDelta = sizeDelta;
            Vector2 anchoredPosition = rect.anchoredPosition;
            anchoredPosition[axis] = axis == 0 ? pos + size * rect.pivot[axis] : -pos - size * (1f - rect.pivot[axis]);
            rect.anchoredPosition = anchoredPosition;
        }
    }

    /// <summary>
    /// Unity's public ForceRebuildLayoutImmediate and MarkLayoutForRebuild are absent; these
    /// internal methods rebuild only the groups whose children, size or settings changed.
    /// </summary>
    public class LayoutRebuilder
    {
        internal static void RebuildChanged(RectTransform layoutRoot)
        {
            LayoutGroup[] groups = layoutRoot.GetComponentsInChildren<LayoutGroup>();
            for (int i = groups.Length - 1; i >= 0; i--)
            {
                groups[i].RebuildIfChanged();
            }
        }

        internal static void RebuildChanged()
        {
            foreach (GameObject go in new List<GameObject>(EngineLoop.AllGameObjects))
            {
                foreach (LayoutGroup group in go.GetComponents<LayoutGroup>())
                {
                    group.RebuildIfChanged();
                }
            }
        }
    }
}
