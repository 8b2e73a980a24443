/*
 * Switches the scene backdrop between the normal background and a chosen photo cover, driven by
 * two injected signals. CSCoverShowSingal toggles which of the two is visible.
 * CSStartSelectedSingal picks the cover sprite and copies its texture onto the background mesh.
 * Listeners are attached in AddListeners and detached in RemoveListeners.
 */
using UnityEngine;
using UnityEngine.UI;
using TabTale;

public class CSCoverControl : GameView
{
    /// <summary>
    /// Indexed 0–2 by CS_Cover_01 to CS_Cover_03, so it needs at least three sprites.
    /// </summary>
    [SerializeField]
    private Sprite[] m_PhotoCoverArray;
    [SerializeField]
    private GameObject m_Nomal_Bg;

    [SerializeField]
    private Image m_SelectedCover;
    [Inject]
    public CSCoverShowSingal m_CoverShowSingal { get; set; }
    [Inject]
    public CSStartSelectedSingal m_SelectedSingal { get; set; }

    [SerializeField]
    private MeshRenderer m_BgMeshRenderer;

    protected override void AddListeners()
    {
        base.AddListeners();
        m_CoverShowSingal.AddListener(SetCoverEnable);
        m_SelectedSingal.AddListener(SetPhotoCover);
    }

    protected override void RemoveListeners()
    {
        base.RemoveListeners();
        m_CoverShowSingal.RemoveListener(SetCoverEnable);
        m_SelectedSingal.RemoveListener(SetPhotoCover);
    }

    protected override void Start()
    {
        base.Start();
    }

    public void SetCoverEnable(bool enable)
    {
        // The null check guards only the cover image; the normal background is toggled regardless.
        if (m_SelectedCover != null)
        {
            m_SelectedCover.gameObject.SetActive(enable);
        }

        m_Nomal_Bg.SetActive(!enable);
    }

    private void SetPhotoCover(CoverPhotoID ID)
    {
        // An ID outside the three cases keeps the previous sprite, and the texture below is still
        // reapplied from it.
        switch (ID)
        {
            case CoverPhotoID.CS_Cover_01:
                m_SelectedCover.sprite = m_PhotoCoverArray[0];
                break;
            case CoverPhotoID.CS_Cover_02:
                m_SelectedCover.sprite = m_PhotoCoverArray[1];
                break;
            case CoverPhotoID.CS_Cover_03:
                m_SelectedCover.sprite = m_PhotoCoverArray[2];
                break;
        }

        // Renderer.material gives this renderer its own material instance, so the texture change
        // affects only this background.
        m_BgMeshRenderer.material.SetTexture("_MainTex", m_SelectedCover.sprite.texture);
    }
}
