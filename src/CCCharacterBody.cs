using UnityEngine;

/// <summary>
/// The character's own meshes: head (24 face blend shapes), eyes and eyelashes (6 each), the
/// skinned body, and the messy-hair overlay used in the hair salon.
/// </summary>
public class CCCharacterBody : MonoBehaviour
{
    private const string DiscolorProperty = "_Discolor";

    public SkinnedMeshRenderer m_HeadMeshRenderer;
    public SkinnedMeshRenderer m_EyeMeshRenderer;
    public SkinnedMeshRenderer m_EyelashMeshRenderer;
    public Renderer m_bodyMeshRenderer;
    public GameObject m_MessyHair;

    /// <summary>
    /// Shows or hides the messy hair, tinted with the given hair colour when shown.
    /// </summary>
    public void toggleMessyHairVisable(bool visable, Color color)
    {
        if (m_MessyHair == null)
        {
            return;
        }
        m_MessyHair.SetActive(visable);
        if (!visable)
        {
            return;
        }
        foreach (Renderer r in m_MessyHair.GetComponentsInChildren<Renderer>(true))
        {
            foreach (Material m in r.materials)
            {
                m.SetColor(DiscolorProperty, color);
            }
        }
    }

    /// <summary>
    /// Puts the worn item's colour (and hair dye) back on its object.
    /// </summary>
    public void loadColor(DressCategory category, CCCharacterDress dress)
    {
        if (dress == null)
        {
            return;
        }
        GameObject itemObject = dress.GetDressObject(category);
        if (itemObject == null)
        {
            return;
        }
        CCCharacterDress.ApplyItemColor(itemObject, dress.GetDressItem(category));
    }
}
