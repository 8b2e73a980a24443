/*
 * Runs the cover shoot's opening popup. Awake parks the three cover backgrounds at local Y 768,
 * the bottom bar at -250 and the talk bubble at zero scale, and showAppear then tweens them into
 * place while touch is off. Each CSStartItem child passes its click to OnPhotoClick. OnPhotoClick
 * dispatches the chosen CoverPhotoID through the injected signal, then slides the panel away and
 * closes the popup. The back button sends the player to the map scene instead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// 相片
/// </summary>
public class CSStartItem : CCButton
{
    [SerializeField] private CoverPhotoID m_PhotoID;

    public CoverPhotoID PhotoID { get { return m_PhotoID; } }

    /// <summary>
    /// Starts as an empty lambda, so OnButtonClick can call it without a null check before the
    /// popup assigns its handler.
    /// </summary>
    public Action<CSStartItem> onPhotoClick = (t) => { };

    protected override void OnButtonClick()
    {
        base.OnButtonClick();
        GetComponentInChildren<ParticleSystem>().Play();
        onPhotoClick(this);
    }
}

/// <summary>
/// 信号：拍照选择
/// </summary>
public class CSStartSelectedSingal : strange.extensions.signal.impl.Signal<CoverPhotoID>
{

}

public class CSStartPopup : CCPopupView
{
    [SerializeField] private GameObject m_CoverBG_01;
    [SerializeField] private GameObject m_CoverBG_02;
    [SerializeField] private GameObject m_CoverBG_03;
    [SerializeField] private GameObject m_Character;
    [SerializeField] private GameObject m_Talk;
    [SerializeField] private GameObject m_Bottom;

    [Inject]
    public CSStartSelectedSingal m_SelectedSingal { get; set; }

    protected override void Awake()
    {
        base.Awake();
        AnimationEnable = false;

        m_Talk.transform.localScale = Vector3.zero;

        CCPosition.SetLocal_Y(m_CoverBG_01.transform, 768);
        CCPosition.SetLocal_Y(m_CoverBG_02.transform, 768);
        CCPosition.SetLocal_Y(m_CoverBG_03.transform, 768);

        CCPosition.SetLocal_Y(m_Bottom.transform, -250);

        CSStartItem[] pic = GetComponentsInChildren<CSStartItem>();
        foreach (var item in pic)
        {
            // Plain assignment replaces the default handler, so each item reports only to this
            // popup.
            item.onPhotoClick = OnPhotoClick;
        }

        Vector2 screenSize = CCTool.GetWindowSize();
        // The side covers sit symmetrically. For a 1366-wide window, (1366 - 990) / 4 + 330 = 424,
        // so cover 01 goes to x 424 and cover 03 to x -424.
        float posX = (screenSize.x - 990) / 4 + 330;// 中间的 + (蒙板 - 两边的蒙板)/2 + (中间宽度/2 + 旁边的宽度/2)
        CCPosition.SetLocal_X(m_CoverBG_01.transform, posX);
        CCPosition.SetLocal_X(m_CoverBG_03.transform, -posX);
    }

    protected override void Start()
    {
        base.Start();
        StartCoroutine(showAppear());
    }

    IEnumerator showAppear()
    {
        // Touch stays off for all 1.6 s of waits so no photo can be picked mid-animation; the
        // covers drop in the order 01, 03, 02.
        m_MainCtrl.SetTouchEnable(false);
        CCAction.MoveLocalY(m_CoverBG_01, 0, 0.8f, LeanTweenType.easeOutBack);
        yield return new WaitForSeconds(0.2f);
        CCAction.MoveLocalY(m_CoverBG_03, 0, 0.8f, LeanTweenType.easeOutBack);
        yield return new WaitForSeconds(0.2f);
        CCAction.MoveLocalY(m_CoverBG_02, 0, 0.8f, LeanTweenType.easeOutBack);
        yield return new WaitForSeconds(0.8f);
        CCAction.MoveLocalY(m_Bottom, 0, 0.2f, LeanTweenType.linear);
        yield return new WaitForSeconds(0.2f);
        CCAction.ScaleTo(m_Talk, Vector3.one, 0.2f, LeanTweenType.linear);
        yield return new WaitForSeconds(0.2f);
        m_MainCtrl.SetTouchEnable(true);
    }

    /// <summary>
    /// 选中的回调
    /// </summary>
    void OnPhotoClick(CSStartItem item)
    {
        m_SelectedSingal.Dispatch(item.PhotoID);
        StartCoroutine(MyDelayClose());
    }

    /// <summary>
    /// 延迟隐藏
    /// </summary>
    /// <returns></returns>
    IEnumerator MyDelayClose()
    {
        // This moves the talk bubble's parent, not the bubble itself. The 0.5 s wait outlasts this
        // 0.3 s tween before the popup closes.
        CCAction.MoveLocalY(m_Talk.transform.parent.gameObject, -300, 0.3f, LeanTweenType.linear);
        m_MainCtrl.SetTouchEnable(false);
        yield return new WaitForSeconds(0.5f);
        ClosePopup();
        m_MainCtrl.SetTouchEnable(true);
    }

    protected override void OnButtonClick(CCButton button)
    {
        base.OnButtonClick(button);

        GameButtonID btnID = button.ButtonID;
        switch (btnID)
        {
            case GameButtonID.Scene_Back:
                CCBehavior.SetSceneState(SceneEnterEventType.From_Other, GameSceneID.Map);
                GameMainController.EnterScene(GameSceneID.Map);
                break;
        }
    }
}
