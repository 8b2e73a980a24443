using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Drag button that sits in a scroll list. Once the pointer has moved far enough, the direction
/// decides: along the list it is a scroll and the drag goes to the parent ScrollRect; across the
/// list (m_DefaultDragType) it is an item drag and OnStartDarg fires.
/// </summary>
public class CCScrollDragButton : CCDragButton
{
    [SerializeField]
    protected DragMoveType m_DefaultDragType = DragMoveType.None;

    [SerializeField]
    private float m_RecogniseDistance = 10f;

    [NonSerialized]
    private DragMoveType m_CurMoveType = DragMoveType.None;

    [NonSerialized]
    private ScrollRect m_ScrollRect;

    [NonSerialized]
    private bool m_Scrolling;

    [NonSerialized]
    private Vector2 m_PressPosition;

    public DragMoveType CurMoveType
    {
        get { return m_CurMoveType; }
    }

    protected override void Start()
    {
        base.Start();
        FindScrollRect();
        ResolveDefaultDragType();
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        if (eventData != null)
        {
            m_PressPosition = eventData.position;
        }
        base.OnPointerDown(eventData);
    }

    public override void OnBeginDrag(PointerEventData eventData)
    {
        m_CurMoveType = DragMoveType.None;
        m_Scrolling = false;
        FindScrollRect();
        ResolveDefaultDragType();
        base.OnBeginDrag(eventData);
    }

    public override void OnDrag(PointerEventData eventData)
    {
        if (m_Scrolling)
        {
            Forward(eventData, ExecuteEvents.dragHandler);
            return;
        }
        if (m_CurMoveType == DragMoveType.None)
        {
            if (!InDrag || eventData == null)
            {
                return;
            }
            // The button does not move until the direction is known.
            Recognise(eventData);
            if (m_Scrolling || m_CurMoveType == DragMoveType.None)
            {
                return;
            }
        }
        base.OnDrag(eventData);
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        if (m_Scrolling)
        {
            m_Scrolling = false;
            // The button's own drag already ended when the list took over.
            Forward(eventData, ExecuteEvents.endDragHandler);
            m_CurMoveType = DragMoveType.None;
            return;
        }
        base.OnEndDrag(eventData);
    }

    /// <summary>
    /// An item drag has been recognised.
    /// </summary>
    protected virtual void OnStartDarg()
    {
    }

    /// <summary>
    /// True while the button's centre is still over the scroll list, out of the scene's frame
    /// (callers show the icon there and the dragged world object once it leaves the list).
    /// </summary>
    public bool IsOutFrame()
    {
        FindScrollRect();
        if (m_ScrollRect == null)
        {
            return false;
        }
        RectTransform tFrame = m_ScrollRect.viewport != null ? m_ScrollRect.viewport : m_ScrollRect.transform as RectTransform;
        if (tFrame == null)
        {
            return false;
        }
        Vector3 tLocal = tFrame.InverseTransformPoint(transform.position);
        return tFrame.rect.Contains(new Vector2(tLocal.x, tLocal.y));
    }

    private void Recognise(PointerEventData eventData)
    {
        Vector2 tMove = eventData.position - m_PressPosition;
        if (tMove.magnitude < m_RecogniseDistance)
        {
            return;
        }
        DragMoveType tType = Mathf.Abs(tMove.x) >= Mathf.Abs(tMove.y) ? DragMoveType.Horizontal : DragMoveType.Vertical;
        if (m_DefaultDragType == DragMoveType.Both || tType == m_DefaultDragType)
        {
            m_CurMoveType = m_DefaultDragType;
            OnStartDarg();
        }
        else
        {
            // The list takes over: the button goes back to its place and the ScrollRect gets the
            // drag from its start.
            m_CurMoveType = tType;
            m_Scrolling = true;
            OnCCDragEnd(eventData);
            Forward(eventData, ExecuteEvents.beginDragHandler);
            Forward(eventData, ExecuteEvents.dragHandler);
        }
    }

    private void Forward<T>(PointerEventData eventData, ExecuteEvents.EventFunction<T> pHandler) where T : IEventSystemHandler
    {
        if (m_ScrollRect != null && m_ScrollRect.enabled)
        {
            ExecuteEvents.Execute(m_ScrollRect.gameObject, eventData, pHandler);
        }
    }

    /// <summary>
    /// Without an inspector value the item drag goes across the parent list: a vertical list drags
    /// its items sideways, a horizontal one up and down.
    /// </summary>
    private void ResolveDefaultDragType()
    {
        if (m_DefaultDragType != DragMoveType.None)
        {
            return;
        }
        if (m_ScrollRect == null)
        {
            m_DefaultDragType = DragMoveType.Both;
        }
        else if (m_ScrollRect.vertical && !m_ScrollRect.horizontal)
        {
            m_DefaultDragType = DragMoveType.Horizontal;
        }
        else if (m_ScrollRect.horizontal && !m_ScrollRect.vertical)
        {
            m_DefaultDragType = DragMoveType.Vertical;
        }
        else
        {
            m_DefaultDragType = DragMoveType.Both;
        }
    }

    private void FindScrollRect()
    {
        if (m_ScrollRect == null && transform.parent != null)
        {
            m_ScrollRect = transform.parent.GetComponentInParent<ScrollRect>();
        }
    }
}
