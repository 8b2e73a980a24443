/*
 * Manages the nose strip step. It hooks every child strip button's drag-end callback and blinks a
 * guide until the first callback arrives. When a strip is pasted, it hides the plant control,
 * spawns a tray and, once the tray is shown, tells the strip to prepare for removal into the
 * tray's first slot. When the strip is removed, it hides the tray and then dispatches the
 * next-step signal. The tray and the buttons are destroyed together with this object.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class SpaNosestripControl : MonoBehaviour
{
    [SerializeField]
    private GameObject m_Guide;
    private Coroutine m_GuideCoroutine;

    private List<SpaNosestripButton> buttons;

    private SpaPlantControl m_PlantControl;

    [SerializeField]
    private SpaTrayView m_TrayPrefab;
    private SpaTrayView m_Tray;

    void Start()
    {
        buttons = new List<SpaNosestripButton>(GetComponentsInChildren<SpaNosestripButton>());
        foreach (var btn in buttons)
        {
            // Assignment replaces the button's default callback, so this controller is the only
            // listener.
            btn.OnDragEnd = OnDragEnd;
        }
        m_GuideCoroutine = StartCoroutine(ShowGuide());
        m_PlantControl = GetComponentInParent<SpaPlantControl>();
    }

    void OnDestroy()
    {
        if (m_Tray != null)
        {
            Destroy(m_Tray.gameObject);
            m_Tray = null;
        }
        if (buttons != null)
        {
            foreach (var btn in buttons)
            {
                if (btn != null)
                    Destroy(btn.gameObject);
            }
            buttons = null;
        }
    }

    private void OnDragEnd(SpaNosestripButton dragButton, bool inUsing)
    {
        //通知角色设置面膜状态
        foreach (var btn in buttons)
        {
            if (btn == dragButton)
            {
                if (inUsing)
                {
                    //生成一个小屉子
                    //将当前所在面膜隐藏
                    m_PlantControl.Hide();
                    // The tray is created under the plant control's parent with its local
                    // transform kept, so it sits beside the strip once the plant control is
                    // hidden.
                    var trayGo = Instantiate(m_TrayPrefab.gameObject);
                    trayGo.transform.SetParent(m_PlantControl.transform.parent, false);
                    m_Tray = trayGo.GetComponent<SpaTrayView>();
                    m_Tray.Show(() =>
                    {
                        //等待一秒，开始闪烁
                        dragButton.PrepareRemove(m_Tray.GetIconPosTrans(0));
                    });
                }
                else if (m_Tray != null)
                {
                    //移除小屉子&下一步
                    m_Tray.Hide(() =>
                    {
                        // The next-step signal waits for the tray's hide to complete.
                        dragButton.m_NextSingal.Dispatch(SpaCategory.Nosestrip);
                    });
                }
                break;
            }
        }
        // Runs on both paste and removal callbacks, and also stops the guide blinking.
        SpaData.CharacterControl.EraseTextures(SpaCategory.Nosestrip);
        StopsGuide();
    }

    /// <summary>
    /// 显示引导
    /// </summary>
    IEnumerator ShowGuide()
    {
        while (true)
        {
            // Toggles the guide every half second until StopsGuide runs.
            m_Guide.SetActive(!m_Guide.activeSelf);
            yield return new WaitForSeconds(0.5f);
        }
    }

    public void StopsGuide()
    {
        if (m_GuideCoroutine != null)
        {
            StopCoroutine(m_GuideCoroutine);
            m_GuideCoroutine = null;
        }
        m_Guide.SetActive(false);
    }
}
