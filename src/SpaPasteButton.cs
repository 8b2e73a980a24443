/*
 * Drives a press-and-drag sticker that follows the pointer, goes to a position near a cucumber on
 * release, and can later be taken off into a tray. A status field sequences it: Paste until the
 * first release, Freeze while tweening, then Remove once PrepareRemove has given it a tray slot.
 * Touch input is ignored in the Freeze state. Owners learn of each finished move through
 * onPasteFinished and onRemoveFinished, and call PrepareRemove in between to enable removal.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

public class SpaPasteButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
    /// <summary>
    /// Paste and Remove tell what the next pointer release does; Freeze blocks all input while a
    /// tween runs or after removal.
    /// </summary>
    enum Status { Paste, Remove, Freeze }

    private Status m_Status;

    [SerializeField]
    private Image m_IconImage;

    [SerializeField]
    private float m_TargetScale = 1;

    [SerializeField]
    private float m_TrayScale = 0.6f;

    /// <summary>
    /// 当按下时的缩放比例
    /// </summary>
    [SerializeField]
    private float m_DragScale = 1.1f;

    /// <summary>
    /// 当帮助帖归位或者收回时的速度
    /// </summary>
    [SerializeField]
    private float m_AutoMoveSpeed = 1;

    public Action<SpaPasteButton> onPasteFinished;

    public Action<SpaPasteButton> onRemoveFinished;

    private SpaPlantControl m_PlantControl;
    private Transform m_OriginParent;
    private Transform m_TrayPosTrans;


    void Start()
    {
        m_Status = Status.Paste;
        m_OriginParent = transform.parent;
        m_PlantControl = GetComponentInParent<SpaPlantControl>();
    }

    /// <summary>
    /// 按下时触发
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        // Input during a tween is ignored so a second release cannot start a competing move.
        if (!CanTouch)
            return;

        transform.localScale = Vector3.one * m_DragScale;
        SpaData.CharacterControl.SetEyeOpenEnable(false);
        SpaData.CharacterControl.FaceToCamera();

        // Pressing during the removal prompt stops the flashing and leaves the image showing,
        // since flashing may have left it disabled.
        if (m_Status == Status.Remove && m_WaitCoroutine != null)
        {
            StopCoroutine(m_WaitCoroutine);
            m_WaitCoroutine = null;
            m_IconImage.enabled = true;
        }
    }

    /// <summary>
    /// 松开时触发
    /// </summary>
    public void OnPointerUp(PointerEventData eventData)
    {
        if (!CanTouch)
            return;
        switch (m_Status)
        {
            case Status.Paste:
                StartCoroutine(Paste());
                break;
            case Status.Remove:
                StartCoroutine(Remove());
                break;
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!CanTouch)
            return;
        // Pointer screen position is converted to UI world space, so the sticker tracks the finger
        // directly.
        transform.position = CCTool.GetScreenToUIWorldPos(eventData.position);
    }


    bool CanTouch
    {
        get
        {
            return m_Status != Status.Freeze;
        }
    }

    /// <summary>
    /// 移动图标到指定地点
    /// </summary>
    IEnumerator MoveIconTo(Vector3 pos)
    {
        LeanTween.cancel(gameObject);
        // Duration is proportional to distance: 800 units at speed 1 gives 0.8 seconds, and 800
        // units at speed 2 gives 0.4 seconds.
        float moveTime = Vector3.Distance(transform.localPosition, pos) * 0.001f / m_AutoMoveSpeed;
        LeanTween.moveLocal(gameObject, pos, moveTime)
            .setEase(LeanTweenType.easeInOutQuad);
        yield return new WaitForSeconds(moveTime);
    }

    
    IEnumerator Paste()
    {
        m_Status = Status.Freeze;
        // Returning to the original parent first puts the local position into the same space the
        // cucumber lookup expects.
        transform.SetParent(m_OriginParent);
        var pos = SpaData.Instance.GetCucumberNearPos(transform.localPosition);
        yield return StartCoroutine(MoveIconTo(pos));
        // After arriving, the sticker moves under the plant control's parent and takes the target
        // scale.
        transform.SetParent(m_PlantControl.transform.parent);
        transform.localScale = Vector3.one * m_TargetScale;
        if (onPasteFinished != null)
        {
            onPasteFinished(this);
        }
    }

    IEnumerator Remove()
    {
        m_Status = Status.Freeze;
        // Status Remove is set only in PrepareRemove, so the tray slot has been assigned before
        // this runs.
        transform.SetParent(m_TrayPosTrans);
        yield return StartCoroutine(MoveIconTo(Vector3.zero));
        transform.localScale = Vector3.one * m_TrayScale;
        if (onRemoveFinished != null)
        {
            onRemoveFinished(this);
        }
    }

    Coroutine m_WaitCoroutine;

    /// <summary>
    /// 准备开始移除
    /// </summary>
    public void PrepareRemove(Transform posTrans)
    {
        m_TrayPosTrans = posTrans;
        // From here, the next release moves the sticker into the tray slot instead of pasting
        // again.
        m_Status = Status.Remove;
        m_WaitCoroutine = StartCoroutine(PromptForRemove());
    }

    IEnumerator PromptForRemove()
    {
        // Flashing starts one second after the prompt and toggles every half second until the next
        // press.
        yield return new WaitForSeconds(1);

        while (true)
        {
            m_IconImage.enabled = !m_IconImage.enabled;
            yield return new WaitForSeconds(0.5f);
        }
    }
}
