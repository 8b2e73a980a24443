// Stand-in for Unity UI: ScrollRect, drags its content within the viewport bounds (clamped, as Unity's elastic settles), with inertia.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Unlike Unity's ScrollRect, this class has no movement type, elasticity, scrollbars or scroll
    /// sensitivity, and it does not handle IScrollHandler, so a mouse wheel does not move it.
    /// </summary>
    public class ScrollRect : UIBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [SerializeField] private RectTransform m_Content;
        [SerializeField] private bool m_Horizontal = true;
        [SerializeField] private bool m_Vertical = true;
        [SerializeField] private bool m_Inertia = true;
        [SerializeField] private float m_DecelerationRate = 0.135f;
        [SerializeField] private RectTransform m_Viewport;

        private Vector2 m_PointerStartLocalCursor;
        private Vector2 m_ContentStartPosition;
        private Vector2 m_Velocity;
        private bool m_Dragging;
        private Vector2 m_PrevPosition;
        private Vector2 m_ViewMin;
        private Vector2 m_ViewMax;
        private Vector2 m_ContentMin;
        private Vector2 m_ContentMax;

        public RectTransform content
        {
            get { return m_Content; }
            set { m_Content = value; }
        }

        public bool horizontal
        {
            get { return m_Horizontal; }
            set { m_Horizontal = value; }
        }

        public bool vertical
        {
            get { return m_Vertical; }
            set { m_Vertical = value; }
        }

        public RectTransform viewport
        {
            get { return m_Viewport; }
            set { m_Viewport = value; }
        }

        protected RectTransform viewRect
        {
            get { return m_Viewport != null ? m_Viewport : transform as RectTransform; }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (m_Content != null)
            {
                m_PrevPosition = m_Content.anchoredPosition;
            }
        }

        protected override void OnDisable()
        {
            m_Dragging = false;
            m_Velocity = Vector2.zero;
            base.OnDisable();
        }

        public virtual void OnInitializePotentialDrag(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                m_Velocity = Vector2.zero;
            }
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || m_Content == null)
            {
                return;
            }
            UpdateBounds();
            m_PointerStartLocalCursor = Vector2.zero;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(viewRect, eventData.position, eventData.pressEventCamera, out m_PointerStartLocalCursor);
            m_ContentStartPosition = m_Content.anchoredPosition;
            m_Dragging = true;
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                m_Dragging = false;
            }
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!m_Dragging || eventData.button != PointerEventData.InputButton.Left || !IsActive() || m_Content == null)
            {
                return;
            }
            Vector2 localCursor;
            if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(viewRect, eventData.position, eventData.pressEventCamera, out localCursor))
            {
                return;
            }
            UpdateBounds();
            Vector2 position = m_ContentStartPosition + (localCursor - m_PointerStartLocalCursor);
            // Content is clamped into the view at every drag step. Unity's default Elastic
            // movement lets content overshoot while dragged and springs it back afterwards.
            position += CalculateOffset(position - m_Content.anchoredPosition);
            SetContentAnchoredPosition(position);
        }

        protected virtual void LateUpdate()
        {
            if (m_Content == null)
            {
                return;
            }
            LayoutRebuilder.RebuildChanged(m_Content);
            UpdateBounds();
            float deltaTime = Time.unscaledDeltaTime;
            Vector2 offset = CalculateOffset(Vector2.zero);
            if (!m_Dragging && (offset != Vector2.zero || m_Velocity != Vector2.zero))
            {
                Vector2 position = m_Content.anchoredPosition;
                for (int axis = 0; axis < 2; axis++)
                {
                    if (m_Inertia)
                    {
                        m_Velocity[axis] *= Mathf.Pow(m_DecelerationRate, deltaTime);
                        if (Mathf.Abs(m_Velocity[axis]) < 1f)
                        {
                            m_Velocity[axis] = 0f;
                        }
                        position[axis] += m_Velocity[axis] * deltaTime;
                    }
                    else
                    {
                        m_Velocity[axis] = 0f;
                    }
                }
                offset = CalculateOffset(position - m_Content.anchoredPosition);
                for (int axis = 0; axis < 2; axis++)
                {
                    if (offset[axis] != 0f)
                    {
                        m_Velocity[axis] = 0f;
                    }
                }
                // Any out-of-bounds offset is removed within a single frame, where Unity's Elastic
                // mode eases content back over its elasticity time.
                SetContentAnchoredPosition(position + offset);
            }
            if (m_Dragging && m_Inertia && deltaTime > 0f)
            {
                Vector2 newVelocity = (m_Content.anchoredPosition - m_PrevPosition) / deltaTime;
                m_Velocity = Vector2.Lerp(m_Velocity, newVelocity, deltaTime * 10f);
            }
            m_PrevPosition = m_Content.anchoredPosition;
        }

        protected virtual void SetContentAnchoredPosition(Vector2 position)
        {
            if (!m_Horizontal)
            {
                position.x = m_Content.anchoredPosition.x;
            }
            if (!m_Vertical)
            {
                position.y = m_Content.anchoredPosition.y;
            }
            if (position != m_Content.anchoredPosition)
            {
                m_Content.anchoredPosition = position;
                UpdateBounds();
            }
        }

        // View rect and content bounds in the view's local space; content smaller than the view sticks to its pivot side.
        private void UpdateBounds()
        {
            Rect view = viewRect.rect;
            m_ViewMin = view.min;
            m_ViewMax = view.max;
            if (m_Content == null)
            {
                m_ContentMin = m_ViewMin;
                m_ContentMax = m_ViewMax;
                return;
            }
            Vector3[] corners = new Vector3[4];
            m_Content.GetWorldCorners(corners);
            Vector2 min = new Vector2(float.MaxValue, float.MaxValue);
            Vector2 max = new Vector2(float.MinValue, float.MinValue);
            foreach (Vector3 corner in corners)
            {
                Vector2 p = viewRect.InverseTransformPoint(corner);
                min = Vector2.Min(min, p);
                max = Vector2.Max(max, p);
            }
            Vector2 size = max - min;
            Vector2 center = (min + max) * 0.5f;
            Vector2 viewSize = m_ViewMax - m_ViewMin;
            Vector2 pivot = m_Content.pivot;
            for (int axis = 0; axis < 2; axis++)
            {
                float excess = viewSize[axis] - size[axis];
                if (excess > 0f)
                {
                    center[axis] -= excess * (pivot[axis] - 0.5f);
                    size[axis] = viewSize[axis];
                }
            }
            m_ContentMin = center - size * 0.5f;
            m_ContentMax = center + size * 0.5f;
        }

        private Vector2 CalculateOffset(Vector2 delta)
        {
            Vector2 offset = Vector2.zero;
            Vector2 min = m_ContentMin + delta;
            Vector2 max = m_ContentMax + delta;
            if (m_Horizontal)
            {
                if (min.x > m_ViewMin.x)
                {
                    offset.x = m_ViewMin.x - min.x;
                }
                else if (max.x < m_ViewMax.x)
                {
                    offset.x = m_ViewMax.x - max.x;
                }
            }
            if (m_Vertical)
            {
                if (max.y < m_ViewMax.y)
                {
                    offset.y = m_ViewMax.y - max.y;
                }
                else if (min.y > m_ViewMin.y)
                {
                    offset.y = m_ViewMin.y - min.y;
                }
            }
            return offset;
        }
    }
}
