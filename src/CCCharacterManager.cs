using System;
using System.Collections.Generic;
using UnityEngine;
using TabTale.Zenmenia;

/// <summary>
/// Keeps the bride that goes from scene to scene (MainCharacter, made on first use under this
/// object, which survives scene loads) and every character's saved outfit. When a new scene asks
/// for the bride she comes back as a scene expects her: shown, upright at her root, with her
/// outfit saved.
/// </summary>
public class CCCharacterManager : MonoBehaviour
{
    private const string DressKeyPrefix = "character_dress_";
    private const char ItemSeparator = ';';

    private static CCCharacterManager s_Instance;

    [NonSerialized]
    private CCCharacterControl m_MainCharacter;
    [NonSerialized]
    private Transform m_MainRoot;
    [NonSerialized]
    private CCSceneBase m_Scene;

    /// <summary>
    /// The manager of the session; made (as "CharacterManager") when there is none.
    /// </summary>
    public static CCCharacterManager Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = new GameObject("CharacterManager").AddComponent<CCCharacterManager>();
            }
            return s_Instance;
        }
    }

    public CCCharacterControl MainCharacter
    {
        get
        {
            if (m_MainCharacter == null)
            {
                CreateMainCharacter();
            }
            else if (GameMainController.SceneManager != null && GameMainController.SceneManager != m_Scene)
            {
                ResetMainCharacter();
            }
            return m_MainCharacter;
        }
    }

    private void Awake()
    {
        if (s_Instance == null)
        {
            s_Instance = this;
        }
        if (transform.parent == null)
        {
            DontDestroyOnLoad(gameObject);
        }
    }

    private void OnDestroy()
    {
        if (s_Instance == this)
        {
            s_Instance = null;
        }
    }

    /// <summary>
    /// Dresses a character in its saved outfit, the worn design's top and bottom in its fabric,
    /// with its basic items on the slots left empty.
    /// </summary>
    public void SetDress(CCCharacterControl character)
    {
        if (character == null)
        {
            return;
        }
        GownDesignDressData design = GownDesignData.Instance.curDress;
        foreach (CCDressItemData data in GetDressData(character.CharacterID))
        {
            if (data == design.topItemData || data == design.bottomItemData)
            {
                character.Dress.AddDress(data, design.texID, design.colorID);
            }
            else
            {
                character.Dress.AddDress(data);
            }
        }
        character.Dress.AddBasic();
    }

    public void SaveCharacterDress(CCCharacterControl character)
    {
        if (character == null)
        {
            return;
        }
        List<string> items = new List<string>();
        foreach (CCDressItemData data in character.Dress.GetDressData())
        {
            items.Add(data.ToString());
        }
        GameData.Instance.recordStateModel.SetData(DressKeyPrefix + character.CharacterID, string.Join(ItemSeparator.ToString(), items));
        GownDesignData.Instance.Save();
    }

    /// <summary>
    /// The outfit last saved for that character; empty when none was saved.
    /// </summary>
    public List<CCDressItemData> GetDressData(GameCharacterID id)
    {
        List<CCDressItemData> list = new List<CCDressItemData>();
        string saved = GameData.Instance.recordStateModel.GetString(DressKeyPrefix + id);
        if (string.IsNullOrEmpty(saved))
        {
            return list;
        }
        foreach (string desc in saved.Split(ItemSeparator))
        {
            CCDressItemData data = new CCDressItemData(desc);
            if (data.category != DressCategory.None)
            {
                list.Add(data);
            }
        }
        return list;
    }

    private void CreateMainCharacter()
    {
        if (m_MainRoot == null)
        {
            m_MainRoot = new GameObject("MainCharacterRoot").transform;
            m_MainRoot.SetParent(transform, false);
        }
        m_MainCharacter = CCCharacterControl.CreateCharacter(GameCharacterID.Bridge, m_MainRoot);
        if (m_MainCharacter == null)
        {
            return;
        }
        SetDress(m_MainCharacter);
        m_Scene = GameMainController.SceneManager;
    }

    private void ResetMainCharacter()
    {
        m_Scene = GameMainController.SceneManager;
        SaveCharacterDress(m_MainCharacter);
        m_MainRoot.localScale = Vector3.one;
        m_MainCharacter.SetActive(true);
        m_MainCharacter.Shadow.gameObject.SetActive(true);
        m_MainCharacter.transform.localPosition = Vector3.zero;
        m_MainCharacter.transform.localRotation = Quaternion.identity;
    }
}
