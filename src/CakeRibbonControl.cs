/*
 * Places one ribbon prefab per cake layer, chosen by the cake's shape, the layer and a ribbon
 * index. Two dictionaries keyed by layer hold the placed instance and its ribbon index; they are
 * always added to and removed from together. GetTouchLayer reports a layer only when the pointer
 * ray hits both a pattern item and a color control of that same layer.
 */
using UnityEngine;
using System.Collections.Generic;
using TabTale;

public class CakeRibbonControl : GameView
{
    private List<CakePattenItem> m_PattenList;
    private List<CakeColorControl> m_ColorList;
    private Dictionary<int, CakeRibbonTag> m_ObjectDict;
    private Dictionary<int, int> m_InfoDict;
    private CakeControl m_CakeConrol;

    protected override void Start()
    {
        base.Start();
        m_PattenList = new List<CakePattenItem>(GetComponentsInChildren<CakePattenItem>());
        m_ColorList = new List<CakeColorControl>(GetComponentsInChildren<CakeColorControl>());
        m_ObjectDict = new Dictionary<int, CakeRibbonTag>();
        m_InfoDict = new Dictionary<int, int>();
        m_CakeConrol = GetComponentInParent<CakeControl>();
    }

    /// <summary>
    /// Returns -1 on a miss or when the two layers differ. Each helper takes the first hit, in list
    /// order, that matches any of its objects.
    /// </summary>
    public int GetTouchLayer()
    {
        var allHit = CCCollider.GetHitList(Input.mousePosition);
        int layer = GetHitPattenLayer(allHit);
        if (layer == -1)
            return -1;

        int colorLayer = GetHitColorLayer(allHit);
        if (layer == colorLayer)
            return layer;

        return -1;
    }

    private int GetHitPattenLayer(List<RaycastHit> list)
    {
        foreach (RaycastHit hit in list)
        {
            foreach (CakePattenItem item in m_PattenList)
            {
                if (item.IsTouch(hit.collider))
                {
                    return item.m_layer;
                }
            }
        }
        return -1;
    }

    private int GetHitColorLayer(List<RaycastHit> list)
    {
        foreach (RaycastHit hit in list)
        {
            foreach (CakeColorControl item in m_ColorList)
            {
                if (item.IsTouch(hit.collider))
                {
                    return item.LayerNumber;
                }
            }
        }
        return -1;
    }

    /// <summary>
    /// Placing the same ribbon again only reactivates it, with no score, sound or particle. A
    /// different ribbon first destroys the old one, so an empty new name leaves the layer bare.
    /// Example: shape 2, ribbon 5, layer 1 loads ribbon_002_005_001 and particle
    /// cakeparticle_ribbon_01.
    /// </summary>
    public void AddRibbon(int layer, int ribbonIndex)
    {
        if (m_InfoDict.ContainsKey(layer) && m_InfoDict[layer] == ribbonIndex)
        {
            m_ObjectDict[layer].gameObject.SetActive(true);
            return;
        }

        if (m_InfoDict.ContainsKey(layer))
        {
            Destroy(m_ObjectDict[layer].gameObject);
            m_ObjectDict.Remove(layer);
            m_InfoDict.Remove(layer);
        }

        string prefabeName = GetPrefabeName(layer, ribbonIndex);
        if (string.IsNullOrEmpty(prefabeName)) return;
        CakeRibbonTag tag = CCLoad.Load<CakeRibbonTag>(prefabeName,transform);
        m_ObjectDict.Add(layer, tag);
        m_InfoDict.Add(layer, ribbonIndex);

        CakeData.Instance.AddFinishedScore(CakeCategory.Ribbon);
        CCSound.Play(GameAudioType.Cakedesign_Ribbon);

        string particleName = string.Format("cakeparticle_ribbon_{0:D2}", layer);
        CCLoad.LoadGameObject(particleName, transform);
    }


    /// <summary>
    /// A negative shape index yields an empty name, which AddRibbon treats as nothing to load.
    /// </summary>
    private string GetPrefabeName(int layer, int index)
    {
        int shapeIndex = CakeData.GetShapeIndex(layer, m_CakeConrol.ShapeIndex);
        if (shapeIndex < 0) return string.Empty;
        return string.Format("ribbon_{0:D3}_{1:D3}_{2:D3}", shapeIndex, index, layer);
    }


    public void SetColliderEnable(bool enable)
    {
        foreach (KeyValuePair<int, CakeRibbonTag> item in m_ObjectDict)
        {
            item.Value.SetColliderEnable(enable);
        }
    }

}
