using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What a character wears: one item per DressCategory slot. Putting an item on clears its slot
/// and the slots it conflicts with (DressCategoryTypeExtensions.GetSlotList), then instantiates
/// the item's model "scene/category/scene_category_NNN" under the character, binds its skinned
/// meshes to the character's bones and puts the colour texture
/// "scene/category/Textures/&lt;item name&gt;" (and any hair dye) on its materials.
/// </summary>
public class CCCharacterDress : MonoBehaviour
{
    private const string MainTexProperty = "_MainTex";
    private const string DiscolorProperty = "_Discolor";
    private const string ProceduralInput = "Input_Selection";
    private const string DressEffectPrefab = "particle_changedress";
    private const float DressEffectTime = 2f;

    private struct Slot
    {
        public CCDressItemData data;
        public GameObject itemObject;
    }

    public CCCharacterBody body;

    [NonSerialized]
    private readonly Dictionary<DressCategory, Slot> m_Slots = new Dictionary<DressCategory, Slot>();
    [NonSerialized]
    private readonly List<DressCategory> m_Order = new List<DressCategory>();
    [NonSerialized]
    private readonly HashSet<DressCategory> m_DisabledSlots = new HashSet<DressCategory>();

    private void Awake()
    {
        if (body == null)
        {
            body = GetComponentInChildren<CCCharacterBody>(true);
        }
        if (body == null)
        {
            GameObject go = new GameObject("body");
            go.transform.SetParent(transform, false);
            body = go.AddComponent<CCCharacterBody>();
        }
    }

    public void AddDress(CCDressItemData data)
    {
        if (data.category == DressCategory.None)
        {
            return;
        }
        foreach (DressCategory slot in data.category.GetSlotList())
        {
            RemoveDress(slot);
        }
        Slot item = new Slot();
        item.data = data;
        item.itemObject = CreateItemObject(data);
        m_Slots[data.category] = item;
        m_Order.Add(data.category);
    }

    /// <summary>
    /// Puts the item on with a fabric chosen on its procedural materials: pattern texID, colour
    /// colorID (both from 1), as the gown design fabric buttons number them.
    /// </summary>
    public void AddDress(CCDressItemData data, int texID, int colorID)
    {
        AddDress(data);
        GameObject itemObject = GetDressObject(data.category);
        if (itemObject == null)
        {
            return;
        }
        float selection = (texID - 1) * 4 + colorID;
        foreach (Renderer r in itemObject.GetComponentsInChildren<Renderer>(true))
        {
            foreach (Material m in r.materials)
            {
                ProceduralMaterial pm = m as ProceduralMaterial;
                if (pm != null)
                {
                    pm.SetProceduralFloat(ProceduralInput, selection);
                    pm.RebuildTexturesImmediately();
                }
            }
        }
    }

    public void AddDress(List<CCDressItemData> list)
    {
        if (list == null)
        {
            return;
        }
        foreach (CCDressItemData data in list)
        {
            AddDress(data);
        }
    }

    /// <summary>
    /// Puts the character's basic items (DressData.GetBasicDressData) on every slot left empty,
    /// so a removed dress, hair or pair of shoes falls back to the first one.
    /// </summary>
    public void AddBasic()
    {
        foreach (CCDressItemData data in DressData.GetBasicDressData(GetDressType()))
        {
            bool taken = false;
            foreach (DressCategory slot in data.category.GetSlotList())
            {
                if (m_Slots.ContainsKey(slot))
                {
                    taken = true;
                    break;
                }
            }
            if (!taken)
            {
                AddDress(data);
            }
        }
    }

    /// <summary>
    /// A short sparkle on the item just put on; nothing when the slot is empty.
    /// </summary>
    public void AddDressEffect(DressCategory category)
    {
        GameObject itemObject = GetDressObject(category);
        if (itemObject == null)
        {
            return;
        }
        GameObject effect = CCLoad.LoadGameObject(DressEffectPrefab, transform, true);
        if (effect == null)
        {
            return;
        }
        effect.transform.position = itemObject.transform.position;
        ParticleSystem ps = effect.GetComponentInChildren<ParticleSystem>();
        if (ps != null)
        {
            ps.Play();
        }
        Destroy(effect, DressEffectTime);
    }

    public List<CCDressItemData> GetDressData()
    {
        List<CCDressItemData> list = new List<CCDressItemData>();
        foreach (DressCategory category in m_Order)
        {
            list.Add(m_Slots[category].data);
        }
        return list;
    }

    /// <summary>
    /// The item worn in the slot; the empty item (category None) when there is none.
    /// </summary>
    public CCDressItemData GetDressItem(DressCategory category)
    {
        Slot item;
        if (m_Slots.TryGetValue(category, out item))
        {
            return item.data;
        }
        return new CCDressItemData();
    }

    public GameObject GetDressObject(DressCategory category)
    {
        Slot item;
        if (m_Slots.TryGetValue(category, out item) && item.itemObject != null)
        {
            return item.itemObject;
        }
        return null;
    }

    public void RemoveDress(DressCategory category)
    {
        Slot item;
        if (!m_Slots.TryGetValue(category, out item))
        {
            return;
        }
        m_Slots.Remove(category);
        m_Order.Remove(category);
        if (item.itemObject != null)
        {
            // Out of the hierarchy at once, so a lookup this frame no longer finds it.
            item.itemObject.SetActive(false);
            item.itemObject.transform.SetParent(null, false);
            Destroy(item.itemObject);
        }
    }

    /// <summary>
    /// Takes the item off when it is the one worn in its slot (any colour of it).
    /// </summary>
    public void RemoveDress(CCDressItemData data)
    {
        Slot item;
        if (!m_Slots.TryGetValue(data.category, out item))
        {
            return;
        }
        if (item.data.scene == data.scene && item.data.itemIndex == data.itemIndex)
        {
            RemoveDress(data.category);
        }
    }

    /// <summary>
    /// Replaces the data of the item worn in that slot (its hair dye, say) and keeps its object.
    /// </summary>
    public void SetItemData(CCDressItemData data)
    {
        Slot item;
        if (!m_Slots.TryGetValue(data.category, out item))
        {
            return;
        }
        item.data = data;
        m_Slots[data.category] = item;
    }

    /// <summary>
    /// Shows or hides the slot's object; a hidden slot stays hidden for items put on later.
    /// </summary>
    public void SetObjectEnable(DressCategory category, bool enable)
    {
        if (enable)
        {
            m_DisabledSlots.Remove(category);
        }
        else
        {
            m_DisabledSlots.Add(category);
        }
        GameObject itemObject = GetDressObject(category);
        if (itemObject != null)
        {
            itemObject.SetActive(enable);
        }
    }

    /// <summary>
    /// Puts the item's colour texture and hair dye on every material of its object.
    /// </summary>
    public static void ApplyItemColor(GameObject itemObject, CCDressItemData data)
    {
        if (itemObject == null)
        {
            return;
        }
        Texture2D tex = Resources.Load<Texture2D>(GetColorTexturePath(data));
        foreach (Renderer r in itemObject.GetComponentsInChildren<Renderer>(true))
        {
            foreach (Material m in r.materials)
            {
                if (m == null)
                {
                    continue;
                }
                if (tex != null)
                {
                    m.SetTexture(MainTexProperty, tex);
                }
                if (data.hairColor.a > 0f)
                {
                    m.SetColor(DiscolorProperty, data.hairColor);
                }
            }
        }
    }

    private static string GetPrefabPath(CCDressItemData data)
    {
        return string.Format("{0}/{1}/{0}_{1}_{2:D3}", data.scene.Get(), data.category.Get(), data.itemIndex);
    }

    private static string GetColorTexturePath(CCDressItemData data)
    {
        return string.Format("{0}/{1}/Textures/{2}", data.scene.Get(), data.category.Get(), data.GetDressItemName());
    }

    private DressType GetDressType()
    {
        CCCharacterControl ctrl = GetComponentInParent<CCCharacterControl>(true);
        GameCharacterID id = ctrl != null ? ctrl.CharacterID : GameCharacterID.Bridge;
        switch (id)
        {
            case GameCharacterID.Bridgroom:
                return DressType.Bridgeroom;
            case GameCharacterID.Flowergirl:
                return DressType.Flowergirl;
            default:
                return DressType.Bridge;
        }
    }

    private GameObject CreateItemObject(CCDressItemData data)
    {
        string path = GetPrefabPath(data);
        GameObject prefab = Resources.Load<GameObject>(path);
        if (prefab == null)
        {
            Debug.LogError("CCCharacterDress: no dress prefab " + path);
            return null;
        }
        GameObject itemObject = Instantiate(prefab, transform);
        itemObject.name = data.GetDressItemName();
        BindBones(itemObject);
        ApplyItemColor(itemObject, data);
        if (m_DisabledSlots.Contains(data.category))
        {
            itemObject.SetActive(false);
        }
        return itemObject;
    }

    /// <summary>
    /// Points the item's skinned meshes at the character's bones of the same names.
    /// </summary>
    private void BindBones(GameObject itemObject)
    {
        CCCharacterBoneControl skeleton = GetComponentInChildren<CCCharacterBoneControl>(true);
        if (skeleton == null)
        {
            return;
        }
        Dictionary<string, Transform> bones = new Dictionary<string, Transform>();
        foreach (Transform t in skeleton.GetComponentsInChildren<Transform>(true))
        {
            if (!bones.ContainsKey(t.name))
            {
                bones.Add(t.name, t);
            }
        }
        foreach (SkinnedMeshRenderer smr in itemObject.GetComponentsInChildren<SkinnedMeshRenderer>(true))
        {
            Transform[] itemBones = smr.bones;
            if (itemBones != null && itemBones.Length > 0)
            {
                List<Transform> bound = new List<Transform>();
                foreach (Transform b in itemBones)
                {
                    Transform found;
                    if (b != null && bones.TryGetValue(b.name, out found))
                    {
                        bound.Add(found);
                    }
                }
                smr.bones = bound.ToArray();
            }
            Transform root;
            if (smr.rootBone != null && bones.TryGetValue(smr.rootBone.name, out root))
            {
                smr.rootBone = root;
            }
        }
    }
}
