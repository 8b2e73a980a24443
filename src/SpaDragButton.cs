/*
 * Base class for spa drag tools. On drag, the icon is lifted out of its layout parent into a drag
 * root and made to follow a marker object's position and rotation. On drag end, it is put back
 * exactly where it was. Subclasses add painting and effects by overriding these hooks and calling
 * the base first.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using strange.extensions.signal.impl;
using strange.extensions.injector.api;

/// <summary>
/// Spa drag button.
/// </summary>
public class SpaDragButton : CCDragButton
{
    [SerializeField]
    protected Transform m_Icon;

    [SerializeField]
    protected Transform m_DragRoot;

    [SerializeField]
    protected GameObject m_IconPos;

    protected Transform m_IconParent;

    protected Vector3 m_IconOriginPos;

    protected Vector3 m_IconEulerAngles;

    /// <summary>
    /// Injected signal that subclasses dispatch with a category to move on to the next spa step.
    /// </summary>
    [Inject]
    public SpaNextSignal m_NextSingal { get; set; }

    protected SpaPlantControl m_PlantControl;

    protected override void Start()
    {
        base.Start();
        m_IconParent = m_Icon.parent;
        m_IconOriginPos = m_Icon.transform.localPosition;
        m_IconEulerAngles = m_Icon.transform.localEulerAngles;
        // Looked up from the parents; subclasses use it to hide the plant control or to reparent
        // into its parent.
        m_PlantControl = GetComponentInParent<SpaPlantControl>();
    }

    protected override void OnCCDragStart(PointerEventData eventData)
    {
        base.OnCCDragStart(eventData);
        CCSound.Play(m_SoundType);
        // Reparenting to the drag root frees the icon from its original layout parent while it is
        // dragged.
        m_Icon.SetParent(m_DragRoot);
    }

    protected override void OnCCDragMove(PointerEventData eventData)
    {
        base.OnCCDragMove(eventData);
        // The icon copies the marker's world position, so subclasses reading the icon position get
        // where the tool tip currently is.
        m_Icon.transform.position = m_IconPos.transform.position;
        m_Icon.transform.localEulerAngles = m_IconPos.transform.localEulerAngles;
    }

    protected override void OnCCDragEnd(PointerEventData eventData)
    {
        base.OnCCDragEnd(eventData);
        // Restores the parent, local position and rotation captured in Start.
        m_Icon.SetParent(m_IconParent);
        m_Icon.transform.localPosition = m_IconOriginPos;
        m_Icon.transform.localEulerAngles = m_IconEulerAngles;
    }
}
