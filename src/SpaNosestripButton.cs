/*
 * Lets the player drag a nose strip onto the face and, on a later drag, take it off again. The
 * first drag end tweens the strip to a fixed local position, parents it beside the plant control
 * and reports "in use" through the callback. The controller then calls PrepareRemove, which points
 * the drag root at a tray slot and starts the icon flashing. The next drag end tweens the strip
 * into that slot and reports removal.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;
using System;

public class SpaNosestripButton : SpaDragButton
{

    /// <summary>
    /// Set true on the first drag end and never cleared here, so every later drag end takes the
    /// removal path.
    /// </summary>
    bool InUsing = false;
    [SerializeField]
    private GameObject m_Shadow;
    /// <summary>
    /// Starts as an empty lambda so it can be invoked without a null check before a controller
    /// assigns it.
    /// </summary>
    public Action<SpaNosestripButton, bool> OnDragEnd = (SpaNosestripButton button, bool inUsing) => { };
    private Vector3 EndPos = new Vector3(-21, 312, 0);
    private Coroutine m_WaitCoroutine;
    [SerializeField]
    private float speed = 1;

    protected override void OnCCDragStart(PointerEventData eventData)
    {
        base.OnCCDragStart(eventData);
        m_Shadow.gameObject.SetActive(false);
        SpaData.CharacterControl.FaceToCamera();

        // Stops the flashing from PrepareRemove; the icon is then forced visible because flashing
        // may have left it hidden.
        if (m_WaitCoroutine != null)
        {
            StopCoroutine(m_WaitCoroutine);
        }

        m_Icon.gameObject.SetActive(true);

        if (InUsing)
        {
            CCSound.Play(GameAudioType.Spa_NosestripDown);
        }

    }

    protected override void OnCCDragMove(PointerEventData eventData)
    {
        base.OnCCDragMove(eventData);
        startLocalPos = transform.localPosition;
    }

    protected override void OnCCDragEnd(PointerEventData eventData)
    {
        base.OnCCDragEnd(eventData);

        if (InUsing)
        {
            //脱下面膜
            StartCoroutine(Remove());
        }
        else
        {
            //使用面膜
            InUsing = true;
            StartCoroutine(PasteOn());
        }
    }

    IEnumerator WaitForRemve()
    {
        yield return new WaitForSeconds(1);

        while (true)
        {
            bool active = m_Icon.gameObject.activeSelf;
            m_Icon.gameObject.SetActive(!active);
            yield return new WaitForSeconds(0.5f);
        }
    }

    /// <summary>
    /// 移动图标到指定地点
    /// </summary>
    IEnumerator MoveTo(Vector3 pos)
    {
        LeanTween.cancel(gameObject);
        // Duration grows with distance: 500 units at speed 1 gives 0.5 seconds, and 500 units at
        // speed 2 gives 0.25 seconds.
        float moveTime = Vector3.Distance(transform.localPosition, pos) * 0.001f / speed;
        LeanTween.moveLocal(gameObject, pos, moveTime)
            .setEase(LeanTweenType.easeOutQuad);
        yield return new WaitForSeconds(moveTime);
    }

    IEnumerator PasteOn()
    {
        SpaData.CharacterControl.RotateEnable = false;
        CCSound.Play(GameAudioType.Spa_NosestripUp);
        yield return StartCoroutine(MoveTo(EndPos));
        // Moving under the plant control's parent keeps the strip visible after the controller
        // hides the plant control.
        transform.SetParent(m_PlantControl.transform.parent);
        OnDragEnd(this, true);
    }

    IEnumerator Remove()
    {
        SpaData.CharacterControl.PlayFaceEffect();
        SpaData.CharacterControl.RotateEnable = true;
        SpaData.CharacterControl.Character.Animation.SwitchAnimation();
        // By this point PrepareRemove has replaced the drag root with the tray slot, so moving to
        // zero lands the strip in that slot at half scale.
        transform.SetParent(m_DragRoot);
        transform.localScale = Vector3.one * 0.5f;
        yield return StartCoroutine(MoveTo(Vector3.zero));
        OnDragEnd(this, false);
    }

    /// <summary>
    /// 准备开始移除
    /// </summary>
    public void PrepareRemove(Transform posTrans)
    {
        m_DragRoot = posTrans;
        // Flashing starts after one second and toggles every half second until the next drag
        // starts.
        m_WaitCoroutine = StartCoroutine(WaitForRemve());
    }

}
