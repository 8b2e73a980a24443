using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The mask step: its own spots to cover, and the cucumber patches. Once the mask covers the face
/// the holder goes, a tray comes and the pasted patches blink until they are dragged off into it.
/// </summary>
public class SpaMaskControl : MonoBehaviour
{
    [SerializeField]
    private SpaTrayView m_TrayPrefab;

    private SpaPlantControl m_PlantControl;
    private List<SpaPasteButton> m_Pasted = new List<SpaPasteButton>();
    private SpaTrayView m_Tray;

    void OnEnable()
    {
        SpaData.Instance.ResetPaintPos();
    }

    void Start()
    {
        m_PlantControl = GetComponentInParent<SpaPlantControl>();
        foreach (SpaPasteButton tPatch in GetComponentsInChildren<SpaPasteButton>())
        {
            tPatch.onPasteFinished = OnPasteFinished;
            tPatch.onRemoveFinished = OnRemoveFinished;
        }
    }

    void OnDestroy()
    {
        if (m_Tray != null)
        {
            Destroy(m_Tray.gameObject);
        }
        foreach (SpaPasteButton tPatch in m_Pasted)
        {
            if (tPatch != null)
            {
                Destroy(tPatch.gameObject);
            }
        }
    }

    private void OnPasteFinished(SpaPasteButton pPatch)
    {
        m_Pasted.Add(pPatch);
        SpaData.Instance.m_CucumberCount = m_Pasted.Count;
        CheckFaceFinished();
    }

    private void OnRemoveFinished(SpaPasteButton pPatch)
    {
        m_Pasted.Remove(pPatch);
        SpaData.Instance.m_CucumberCount = m_Pasted.Count;
        if (m_Pasted.Count == 0)
        {
            SpaData.CharacterControl.SetEyeOpenEnable(true);
            m_Tray.Hide();
        }
    }

    /// <summary>
    /// Runs after every mask stroke and paste; acts once, when no mask spot is left.
    /// </summary>
    public void CheckFaceFinished()
    {
        if (m_Tray != null || SpaData.Instance.m_PaintPosList.Count > 0)
        {
            return;
        }
        m_PlantControl.Hide();
        GameObject tTrayGo = Instantiate(m_TrayPrefab.gameObject);
        tTrayGo.transform.SetParent(m_PlantControl.transform.parent, false);
        m_Tray = tTrayGo.GetComponent<SpaTrayView>();
        m_Tray.Show(() =>
        {
            for (int i = 0; i < m_Pasted.Count; i++)
            {
                m_Pasted[i].PrepareRemove(m_Tray.GetIconPosTrans(i));
            }
        });
    }
}
