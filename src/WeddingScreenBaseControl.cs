using System;
using System.Collections;
using UnityEngine;
using TabTale;

/// <summary>
/// Base of the wedding ceremony's UI screens (venue, flower girl, ring, shot), which are loaded
/// under the UI camera, outside the scene. When its listeners are added the screen wires its own
/// buttons to OnButtonClick and sets itself up (InitControl), before its children wake. Next_Screen
/// runs NextScreenButtonClick, whose base calls OnNextScreenBtnClick and removes the screen.
/// </summary>
public class WeddingScreenBaseControl : GameView
{
    [SerializeField]
    protected GameObject m_ScreenRoot;

    [SerializeField]
    protected WeddingNextScreenButton nextScreenBttton;

    public Action OnNextScreenBtnClick = delegate { };

    [NonSerialized]
    private bool m_NextClicked;

    protected override void Awake()
    {
        if (m_ScreenRoot == null)
        {
            m_ScreenRoot = gameObject;
        }
        if (nextScreenBttton == null)
        {
            nextScreenBttton = GetComponentInChildren<WeddingNextScreenButton>(true);
        }
        base.Awake();
    }

    protected override void AddListeners()
    {
        base.AddListeners();
        CCButton[] tButtons = GetComponentsInChildren<CCButton>(true);
        foreach (CCButton tButton in tButtons)
        {
            tButton.onClick = OnButtonClick;
        }
        InitControl();
    }

    protected override void RemoveListeners()
    {
        base.RemoveListeners();
    }

    protected virtual void InitControl()
    {
    }

    protected virtual void OnButtonClick(CCButton button)
    {
        if (button.ButtonID == GameButtonID.Next_Screen)
        {
            if (m_NextClicked)
            {
                return;
            }
            m_NextClicked = true;
            StartCoroutine(NextScreenButtonClick());
        }
    }

    protected virtual IEnumerator NextScreenButtonClick()
    {
        if (OnNextScreenBtnClick != null)
        {
            OnNextScreenBtnClick();
        }
        Destroy(gameObject);
        yield break;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }
}
