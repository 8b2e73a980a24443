using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Button that can be dragged. OnBeginDrag starts the drag (OnCCDragStart), each OnDrag moves it
/// with the pointer (OnCCDragMove), OnEndDrag ends it (OnCCDragEnd), which moves it back to its
/// rest position and calls MoveBackFinish. A subclass that skips the base OnBeginDrag has no drag.
/// Only one button is dragged at a time (m_CurDrag).
/// </summary>
public class CCDragButton : CCButton, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public static CCDragButton m_CurDrag;

    [SerializeField]
    private bool m_BackAnimation = true;

    [SerializeField]
    private float m_BackTime = 0.2f;

    public bool enableMove = true;

    protected Vector3 startLocalPos;

    [NonSerialized]
    private bool m_InDrag;

    [NonSerialized]
    private bool m_InMoveBack;

    [NonSerialized]
    private bool m_Dragged;

    [NonSerialized]
    private Vector3 m_GrabOffset;

    public bool InDrag
    {
        get { return m_InDrag; }
    }

    public bool InMoveBack
    {
        get { return m_InMoveBack; }
    }

    public bool BackAnimation
    {
        get { return m_BackAnimation; }
        set { m_BackAnimation = value; }
    }

    /// <summary>
    /// Drops whatever drag is held, e.g. when a list is rebuilt.
    /// </summary>
    public static void Clear()
    {
        m_CurDrag = null;
    }

    protected override void Awake()
    {
        base.Awake();
        startLocalPos = transform.localPosition;
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        m_Dragged = false;
        base.OnPointerDown(eventData);
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        // A release that ends a drag is not a click.
        if (m_Dragged)
        {
            return;
        }
        base.OnPointerClick(eventData);
    }

    public virtual void OnBeginDrag(PointerEventData eventData)
    {
        m_Dragged = true;
        if (m_CurDrag != null && m_CurDrag != this && m_CurDrag.InDrag)
        {
            return;
        }
        if (m_InMoveBack)
        {
            LeanTween.cancel(gameObject);
            m_InMoveBack = false;
            transform.localPosition = startLocalPos;
        }
        else
        {
            startLocalPos = transform.localPosition;
        }
        m_InDrag = true;
        m_CurDrag = this;
        m_GrabOffset = Vector3.zero;
        if (eventData != null)
        {
            m_GrabOffset = transform.position - PointerToWorld(eventData.position);
        }
        OnCCDragStart(eventData);
    }

    public virtual void OnDrag(PointerEventData eventData)
    {
        // Moves stop once the drag has ended, also when a subclass ended it early.
        if (!m_InDrag)
        {
            return;
        }
        OnCCDragMove(eventData);
    }

    public virtual void OnEndDrag(PointerEventData eventData)
    {
        // A drag that has ended (also by a subclass) is not released again.
        if (!m_InDrag)
        {
            return;
        }
        OnCCDragEnd(eventData);
    }

    /// <summary>
    /// The drag has begun; the button follows the pointer from now on.
    /// </summary>
    protected virtual void OnCCDragStart(PointerEventData eventData)
    {
    }

    protected virtual void OnCCDragMove(PointerEventData eventData)
    {
        if (!m_InDrag || !enableMove || eventData == null)
        {
            return;
        }
        transform.position = PointerToWorld(eventData.position) + m_GrabOffset;
    }

    /// <summary>
    /// Accepts null (subclasses end a drag by hand). A second call for the same drag does nothing.
    /// </summary>
    protected virtual void OnCCDragEnd(PointerEventData eventData)
    {
        if (!m_InDrag)
        {
            return;
        }
        m_InDrag = false;
        if (m_CurDrag == this)
        {
            m_CurDrag = null;
        }
        MoveBack();
    }

    /// <summary>
    /// Ends the drag now; the rest of the pointer's drag is ignored.
    /// </summary>
    protected void StopDrag()
    {
        if (!m_InDrag)
        {
            return;
        }
        OnCCDragEnd(null);
    }

    protected void MoveBack()
    {
        LeanTween.cancel(gameObject);
        if (BackAnimation && m_BackTime > 0f && transform.localPosition != startLocalPos)
        {
            m_InMoveBack = true;
            LeanTween.moveLocal(gameObject, startLocalPos, m_BackTime)
                .setEase(LeanTweenType.easeOutQuad)
                .setOnComplete(OnMoveBackDone);
        }
        else
        {
            transform.localPosition = startLocalPos;
            m_InMoveBack = true;
            OnMoveBackDone();
        }
    }

    public virtual void MoveBackFinish()
    {
    }

    private void OnMoveBackDone()
    {
        m_InMoveBack = false;
        MoveBackFinish();
    }

    /// <summary>
    /// Screen point to a world point on the plane of this button, through the UI camera.
    /// </summary>
    private Vector3 PointerToWorld(Vector2 pScreen)
    {
        Camera tCamera = GameMainController.UICamera;
        if (tCamera == null)
        {
            return new Vector3(pScreen.x, pScreen.y, transform.position.z);
        }
        float tDepth = tCamera.WorldToScreenPoint(transform.position).z;
        return tCamera.ScreenToWorldPoint(new Vector3(pScreen.x, pScreen.y, tDepth));
    }
}
