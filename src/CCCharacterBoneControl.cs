using UnityEngine;

/// <summary>
/// Sits on a character's skeleton root and names the bones the scenes attach things to or
/// follow. A bone left empty in the prefab is looked up by the field's name under the skeleton,
/// and made there when the skeleton has no such bone.
/// </summary>
public class CCCharacterBoneControl : MonoBehaviour
{
    public GameObject MainBone;
    public GameObject Neck;
    public GameObject HandBone;
    public GameObject rightHand;
    public GameObject m_RingFingerBone;

    private void Awake()
    {
        MainBone = FindBone(MainBone, "MainBone", transform);
        Neck = FindBone(Neck, "Neck", MainBone.transform);
        HandBone = FindBone(HandBone, "HandBone", MainBone.transform);
        rightHand = FindBone(rightHand, "rightHand", MainBone.transform);
        m_RingFingerBone = FindBone(m_RingFingerBone, "RingFingerBone", HandBone.transform);
    }

    private GameObject FindBone(GameObject bone, string boneName, Transform parent)
    {
        if (bone != null)
        {
            return bone;
        }
        foreach (Transform t in GetComponentsInChildren<Transform>(true))
        {
            if (t.name == boneName)
            {
                return t.gameObject;
            }
        }
        GameObject go = new GameObject(boneName);
        go.transform.SetParent(parent, false);
        return go;
    }
}
