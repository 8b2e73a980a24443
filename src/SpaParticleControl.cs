using UnityEngine;

/// <summary>
/// The spa's screen effects, placed on the UI plane under a screen point: steam and perfume run
/// while a tool sprays, a pimple burst plays once per treated spot.
/// </summary>
public class SpaParticleControl : MonoBehaviour
{
    [SerializeField]
    private ParticleSystem m_Steam;

    [SerializeField]
    private ParticleSystem m_Perfume;

    [SerializeField]
    private ParticleSystem m_Pimple;

    public void ShowSteam(Vector3 pScreenPos)
    {
        Show(m_Steam, pScreenPos);
    }

    public void HideSteam()
    {
        m_Steam.Stop();
    }

    public void ShowPerfume(Vector3 pScreenPos)
    {
        Show(m_Perfume, pScreenPos);
    }

    public void HidePerfume()
    {
        m_Perfume.Stop();
    }

    public void ShowPimple(Vector3 pScreenPos)
    {
        m_Pimple.transform.position = CCTool.GetScreenToUIWorldPos(pScreenPos);
        m_Pimple.Play();
    }

    private void Show(ParticleSystem pSystem, Vector3 pScreenPos)
    {
        pSystem.transform.position = CCTool.GetScreenToUIWorldPos(pScreenPos);
        if (!pSystem.isPlaying)
        {
            pSystem.Play();
        }
    }
}
