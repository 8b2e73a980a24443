using System;
using UnityEngine;

/// <summary>
/// The root of a character made from its prefab (GameCharacterID.GetPrefabsName): gives the
/// scenes its animation, outfit, shadow and bones. Parts missing from the prefab are added, so a
/// character always has them.
/// </summary>
public class CCCharacterControl : MonoBehaviour
{
    [SerializeField]
    private GameCharacterID m_CharacterID = GameCharacterID.Bridge;

    [NonSerialized]
    private CCCharacterAnimation m_Animation;
    [NonSerialized]
    private CCCharacterDress m_Dress;
    [NonSerialized]
    private CCCharacterShadow m_Shadow;
    [NonSerialized]
    private CCCharacterBoneControl m_Bone;

    public GameCharacterID CharacterID
    {
        get { return m_CharacterID; }
    }

    public CCCharacterAnimation Animation
    {
        get
        {
            if (m_Animation == null)
            {
                m_Animation = GetOrAdd<CCCharacterAnimation>();
            }
            return m_Animation;
        }
    }

    public CCCharacterDress Dress
    {
        get
        {
            if (m_Dress == null)
            {
                m_Dress = GetOrAdd<CCCharacterDress>();
            }
            return m_Dress;
        }
    }

    public CCCharacterShadow Shadow
    {
        get
        {
            if (m_Shadow == null)
            {
                m_Shadow = GetComponentInChildren<CCCharacterShadow>(true);
                if (m_Shadow == null)
                {
                    GameObject go = new GameObject("shadow");
                    go.transform.SetParent(transform, false);
                    m_Shadow = go.AddComponent<CCCharacterShadow>();
                }
            }
            return m_Shadow;
        }
    }

    public CCCharacterBoneControl Bone
    {
        get
        {
            if (m_Bone == null)
            {
                m_Bone = GetComponentInChildren<CCCharacterBoneControl>(true);
                if (m_Bone == null)
                {
                    GameObject go = new GameObject("Bone");
                    go.transform.SetParent(transform, false);
                    m_Bone = go.AddComponent<CCCharacterBoneControl>();
                }
            }
            return m_Bone;
        }
    }

    /// <summary>
    /// Instantiates the character's prefab under parent (a root when null) and returns its control.
    /// </summary>
    public static CCCharacterControl CreateCharacter(GameCharacterID id, Transform parent = null)
    {
        string prefabName = id.GetPrefabsName();
        GameObject prefab = Resources.Load<GameObject>(prefabName);
        if (prefab == null)
        {
            Debug.LogError("CCCharacterControl: no character prefab " + prefabName);
            return null;
        }
        GameObject go = parent != null ? Instantiate(prefab, parent) : Instantiate(prefab);
        go.name = prefab.name;
        CCCharacterControl ctrl = go.GetComponent<CCCharacterControl>();
        if (ctrl == null)
        {
            ctrl = go.AddComponent<CCCharacterControl>();
        }
        ctrl.m_CharacterID = id;
        ctrl.InitParts();
        return ctrl;
    }

    public void SetActive(bool active)
    {
        gameObject.SetActive(active);
    }

    /// <summary>
    /// If the pointer is on this character, plays the scene's touch reaction for the part hit.
    /// Returns true when a reaction played.
    /// </summary>
    public bool PlayTouch()
    {
        ISceneAnimationData animData = Animation.SceneAnimData;
        Camera cam = Camera.main;
        if (animData == null || cam == null || !gameObject.activeInHierarchy)
        {
            return false;
        }
        RaycastHit hit;
        if (!Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit))
        {
            return false;
        }
        Transform hitTrans = hit.collider.transform;
        if (!hitTrans.IsChildOf(transform))
        {
            return false;
        }
        CCAnimationData touch = animData.GetTouchData(GetPart(hitTrans));
        if (touch == null)
        {
            return false;
        }
        Animation.PlayAnimation(touch);
        return true;
    }

    private CharacterPart GetPart(Transform hitTrans)
    {
        CCCharacterBoneControl bone = Bone;
        if (bone.Neck != null && hitTrans.IsChildOf(bone.Neck.transform))
        {
            return CharacterPart.Head;
        }
        if ((bone.HandBone != null && hitTrans.IsChildOf(bone.HandBone.transform))
            || (bone.rightHand != null && hitTrans.IsChildOf(bone.rightHand.transform)))
        {
            return CharacterPart.Hand;
        }
        return CharacterPart.Body;
    }

    /// <summary>
    /// Looks each part up once, which adds the parts the prefab lacks (bones first, as the dress
    /// binds to them).
    /// </summary>
    private void InitParts()
    {
        if (Bone == null || Shadow == null || Dress == null || Animation == null)
        {
            Debug.LogError("CCCharacterControl: incomplete character " + name);
        }
    }

    private T GetOrAdd<T>() where T : Component
    {
        T component = GetComponent<T>();
        if (component == null)
        {
            component = gameObject.AddComponent<T>();
        }
        return component;
    }
}
