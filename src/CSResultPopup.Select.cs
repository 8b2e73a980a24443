using System.Collections;
using UnityEngine;

public partial class CSResultPopup
{
    /// <summary>
    /// After OK: the two covers not chosen fly back up and OK gives way to Save, Next and Close.
    /// </summary>
    private IEnumerator showSelectEffect()
    {
        m_MainCtrl.SetTouchEnable(false);
        mBtnOk.gameObject.SetActive(false);
        foreach (CSResultItem item in m_PhotoViewDict.Values)
        {
            if (item != m_SelectedItem)
            {
                CCAction.MoveLocalY(item.gameObject, 768f, 0.5f, LeanTweenType.easeInOutSine);
            }
        }
        yield return new WaitForSeconds(0.5f);
        mBtnSave.SetActive(true);
        m_SceneNext.Show();
        m_BtnClose.SetActive(true);
        m_MainCtrl.SetTouchEnable(true);
    }
}
