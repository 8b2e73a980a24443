/*
 * Swaps the renderer's material to the hair material once; any later UpdateHair call does nothing.
 */
using UnityEngine;

public class UpdateFlowerGirlHair : MonoBehaviour 
{
    [SerializeField]
    Material m_HairMat;
    [SerializeField]
    SkinnedMeshRenderer m_Render;

    bool mUpdated;

    public void UpdateHair()
    {
        if (mUpdated) return;
        mUpdated = true;

        m_Render.material = m_HairMat;
    }

}
