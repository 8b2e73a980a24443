/*
 * Holds fixed dress tables for each DressType: how many items each category offers, which
 * categories make up a scene's outfit, and which items random picks must skip. The lazily created
 * Instance builds all three tables in its constructor. The lookups, random outfit builders and
 * ignore check all read these tables. GetCount is the shared query the random builders use to
 * bound their index picks. The static helpers (color eligibility, basic outfits and random dress
 * scene IDs) need no tables.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;
/// <summary>
/// 换装数据
/// </summary>
public class DressData
{
    // 每个场景可以换的各个部位衣服数量
    private Dictionary<DressType, Dictionary<DressCategory, int>> m_DressCount;
    // 每个换装场景有的各个部位
    private Dictionary<DressType, List<DressCategory>> m_DressCategoryDict;
    // 每个换装场景的配件
    private Dictionary<DressType, List<DressCategory>> m_DressAcessoryDict;
    // 不进行随机的列表
    private List<CCDressItemData> m_IgnoreList;

    /// <summary>
    /// 是否进入换装大厅换装
    /// </summary>
    public static DressType CurDressScene;
    public bool EnterPersonalShop;

    /// <summary>
    /// Backing field for Instance. It is created on first access and never reset in this class.
    /// </summary>
    private static DressData _this = null;

    public static DressData Instance
    {
        get
        {
            if (_this == null)
            {
                _this = new DressData();
            }
            return _this;
        }
    }

    public DressData()
    {
        // All three tables are filled here, so every query works on any instance, including one
        // made with new instead of through Instance.
        Init();
        InitCategory();
        InitIgnoreList();
    }

    private void Init()
    {
        // Counts are item totals per category, and items are numbered from 1. A count of 8 means
        // indices 1 to 8; PlayerDesign's 0 means no items.
        m_DressCount = new Dictionary<DressType, Dictionary<DressCategory, int>>();

        // 婚纱场景部位计数
        var _WeddingDict = new Dictionary<DressCategory, int>();
        _WeddingDict.Add(DressCategory.Dress, 10);
        _WeddingDict.Add(DressCategory.PlayerDesign, 0);
        _WeddingDict.Add(DressCategory.Shoes, 8);
        _WeddingDict.Add(DressCategory.Veil, 8);
        _WeddingDict.Add(DressCategory.Gloves, 8);
        _WeddingDict.Add(DressCategory.Jewelry, 8);
        _WeddingDict.Add(DressCategory.Bouquets, 6);
        m_DressCount.Add(DressType.Bridge, _WeddingDict);

        // 新郎场景部位计数
        var _SuitDict = new Dictionary<DressCategory, int>();
        _SuitDict.Add(DressCategory.Hair, 7);
        _SuitDict.Add(DressCategory.Body, 4);
        _SuitDict.Add(DressCategory.Shoes, 4);
        _SuitDict.Add(DressCategory.Suit, 6);
        _SuitDict.Add(DressCategory.Tie, 8);
        m_DressCount.Add(DressType.Bridgeroom, _SuitDict);

        // 伴娘场景部位计数
        var _BridesmaidDict = new Dictionary<DressCategory, int>();
        _BridesmaidDict.Add(DressCategory.Bottom, 6);
        _BridesmaidDict.Add(DressCategory.Dress, 6);
        _BridesmaidDict.Add(DressCategory.Shoes, 6);
        _BridesmaidDict.Add(DressCategory.Stocking, 6);
        _BridesmaidDict.Add(DressCategory.Top, 6);
        _BridesmaidDict.Add(DressCategory.Earrings, 2);
        _BridesmaidDict.Add(DressCategory.Glasses, 1);
        _BridesmaidDict.Add(DressCategory.Necklace, 1);
        _BridesmaidDict.Add(DressCategory.Bracelet, 1);
        _BridesmaidDict.Add(DressCategory.Gloves, 1);
        m_DressCount.Add(DressType.Flowergirl, _BridesmaidDict);

        // 礼服设计场景部位技术
        var _designDict = new Dictionary<DressCategory, int>();
        _designDict.Add(DressCategory.Top, 12);
        _designDict.Add(DressCategory.Bottom, 12);
        _designDict.Add(DressCategory.Sleeve, 8);
        _designDict.Add(DressCategory.Belt, 6);
        _designDict.Add(DressCategory.Corsage, 6);
        m_DressCount.Add(DressType.GownDesign, _designDict);
    }

    private void InitCategory()
    {
        // Flowergirl has counts in Init but no list here, so GetSceneCategory(Flowergirl) returns
        // null while GetCount still answers for it.
        m_DressCategoryDict = new Dictionary<DressType, List<DressCategory>>();

        List<DressCategory> _DressList = new List<DressCategory>()
        {
            DressCategory.Dress,
            DressCategory.PlayerDesign,
            DressCategory.Veil,
            DressCategory.Shoes,
            DressCategory.Jewelry,
            DressCategory.Gloves,
            DressCategory.Bouquets
        };
        // The order of each list here is the order GetSceneCategory returns.
        m_DressCategoryDict.Add(DressType.Bridge, _DressList);

        List<DressCategory> _SuitList = new List<DressCategory>()
        {
            DressCategory.Hair,
            DressCategory.Body,
            DressCategory.Suit,
            DressCategory.Tie,
            DressCategory.Shoes
        };
        m_DressCategoryDict.Add(DressType.Bridgeroom, _SuitList);

        List<DressCategory> _DesignList = new List<DressCategory>()
        {
            DressCategory.Top,
            DressCategory.Bottom,
            DressCategory.Sleeve,
            DressCategory.Belt,
            DressCategory.Corsage,
        };
        m_DressCategoryDict.Add(DressType.GownDesign, _DesignList);
    }

    /// <summary>
    /// 获取场景里一套新娘礼服的部位
    /// </summary>
    /// <param name="scene"></param>
    /// <returns></returns>
    public DressCategory[] GetSceneCategory(DressType scene)
    {
        // ToArray returns a copy, so callers may change it without touching the table. Unknown
        // scenes give null, not an empty array.
        return m_DressCategoryDict.ContainsKey(scene) ? m_DressCategoryDict[scene].ToArray() : null;
    }

    /// <summary>
    /// 获取场景里的装饰物
    /// </summary>
    /// <param name="scene"></param>
    /// <returns></returns>
    public List<DressCategory> GetAcessory(DressType scene)
    {
        // Scans the count table rather than the category list, so every counted key, including
        // Flowergirl's, is tested by IsAcessory. The result order follows Dictionary enumeration.
        List<DressCategory> _acList = new List<DressCategory>();
        if (m_DressCount.ContainsKey(scene))
        {
            Dictionary<DressCategory, int> _countList = m_DressCount[scene];
            foreach (var item in _countList)
            {
                DressCategory _type = item.Key;
                if (_type.IsAcessory())
                {
                    // 只带配件
                    _acList.Add(_type);
                }
            }
        }
        return _acList;
    }

    public int GetCount(DressType scene, DressCategory category)
    {
        // A missing scene and a missing category both return 0, as does a listed 0. For example,
        // GetCount(Bridgeroom, Dress) is 0 because that table has no Dress key.
        if (!m_DressCount.ContainsKey(scene))
        {
            return 0;
        }
        Dictionary<DressCategory, int> _categoryDict = m_DressCount[scene];
        if (!_categoryDict.ContainsKey(category))
        {
            return 0;
        }

        return _categoryDict[category];
    }

    /// <summary>
    /// 是否可以添加颜色
    /// </summary>
    /// <returns></returns>
    public static bool EnableColor(DressCategory category)
    {
        // 发型 纹身 不添加颜色
        if (category == DressCategory.Hair || category == DressCategory.Tattoo)
            return false;
        else
            return true;
    }

    /// <summary>
    /// 获取基础衣物配置
    /// </summary>
    /// <returns></returns>
    public static List<CCDressItemData> GetBasicDressData(DressType _Scene = 0)
    {
        // Starts empty, so any scene other than Bridge and Bridgeroom, including the default 0,
        // yields an empty list. Each entry uses item 1 with color 1.
        List<CCDressItemData> _DressData = new List<CCDressItemData>();

        switch (_Scene)
        {
            case DressType.Bridge:
                _DressData = new List<CCDressItemData>()
            {
                new CCDressItemData(DressType.Bridge, DressCategory.Hair, 1, 1),
                new CCDressItemData(DressType.Bridge, DressCategory.Dress, 1, 1),
                new CCDressItemData(DressType.Bridge, DressCategory.Shoes, 1, 1)
            };
                break;
            case DressType.Bridgeroom:
                _DressData = new List<CCDressItemData>()
            {
                new CCDressItemData(DressType.Bridgeroom, DressCategory.Hair, 1, 1),
                new CCDressItemData(DressType.Bridgeroom, DressCategory.Suit, 1, 1),
                new CCDressItemData(DressType.Bridgeroom, DressCategory.Body, 1, 1),
                new CCDressItemData(DressType.Bridgeroom, DressCategory.Shoes, 1, 1),
            };
                break;
        }

        return _DressData;
    }

    /// <summary>
    /// 获取随机衣物配置
    /// </summary>
    /// <returns></returns>
    public List<CCDressItemData> GetRandomDressData(DressType _SceneType, bool _SwimwearEnable = true)
    {
        List<DressCategory> _CategoryList = new List<DressCategory>();

        _CategoryList.Add(DressCategory.Shoes);
        // Only the results 0 and 1 are handled. 0 adds Dress and 1 adds Top and Bottom, so the
        // outfit is hair, shoes and either a dress or a top-and-bottom pair.
        int _Random = CCRandom.Range(0, 2);
        if (_Random == 0)
        {
            _CategoryList.Add(DressCategory.Dress);
        }
        else if (_Random == 1)
        {
            _CategoryList.Add(DressCategory.Top);
            _CategoryList.Add(DressCategory.Bottom);
        }

        List<CCDressItemData> _DressItemList = new List<CCDressItemData>();

        // 发型的颜色不能随机到白色
        int _hairIndex = CCRandom.Range(1, GetCount(_SceneType, DressCategory.Hair) + 1);
        int _hairColor = CCRandom.Range(1, 10);
        CCDressItemData _HairInfo = new CCDressItemData(_SceneType, DressCategory.Hair, _hairIndex, _hairColor);
        _DressItemList.Add(_HairInfo);
        foreach (var c in _CategoryList)
        {
            int _itemIndex = CCRandom.Range(1, GetCount(_SceneType, c) + 1);
            // Non-hair pieces always use color 1. Scenes with no count for c, such as Bridge for
            // Top, get Range(1, 1) here.
            _DressItemList.Add(new CCDressItemData(_SceneType, c, _itemIndex, 1));
        }

        return _DressItemList;
    }

    /// <summary>
    /// 获取随机衣物配置，去除配置列表里面的数据
    /// </summary>
    /// <returns></returns>
    public List<CCDressItemData> GetRandomDressDataWithRemove(DressType _SceneType, List<CCDressItemData> outList, bool _SwimwearEnable = true)
    {
        List<DressCategory> _CategoryList = new List<DressCategory>();

        // The category choice repeats GetRandomDressData: shoes plus a dress, or shoes plus a top
        // and a bottom.
        _CategoryList.Add(DressCategory.Shoes);
        int _Random = CCRandom.Range(0, 2);
        if (_Random == 0)
        {
            _CategoryList.Add(DressCategory.Dress);
        }
        else if (_Random == 1)
        {
            _CategoryList.Add(DressCategory.Top);
            _CategoryList.Add(DressCategory.Bottom);
        }

        List<CCDressItemData> _DressItemList = new List<CCDressItemData>();

        // 发型的颜色不能随机到白色
        int _hairIndex = CCRandom.Range(1, GetCount(_SceneType, DressCategory.Hair) + 1);
        // Hair is picked as in GetRandomDressData and is not compared with outList, so it may
        // repeat.
        int _hairColor = CCRandom.Range(1, 10);
        CCDressItemData _HairInfo = new CCDressItemData(_SceneType, DressCategory.Hair, _hairIndex, _hairColor);
        _DressItemList.Add(_HairInfo);
        foreach (var c in _CategoryList)
        {
            // This placeholder has index 0, which matches no candidate because candidates start at
            // 1. So a category absent from outList excludes nothing.
            CCDressItemData _RemoveInfo = new CCDressItemData(_SceneType, DressCategory.Acessory, 0, 1);
            foreach (var item in outList)
            {
                // If outList holds several items of this category, the last one wins. outList must
                // not be null for this loop.
                if (item.category == c)
                {
                    _RemoveInfo = item;
                }
            }

            List<int> _indexList = new List<int>();
            // Candidates run from 1 to the count, minus the excluded index. For Flowergirl Shoes
            // (6) with shoe 3 in outList, {1, 2, 4, 5, 6} remain, and the random position picks
            // among those five.
            for (int i = 1; i <= GetCount(_SceneType, c); i++)
            {
                _indexList.Add(i);
            }
            // List.Remove drops only the first match and does nothing when the index is absent, so
            // the list stays whole then.
            _indexList.Remove(_RemoveInfo.itemIndex);
            // If only one item exists and it is removed, or the scene has no count for the
            // category, the list is empty and item 1 is taken, as GetRandomDressData does.
            int _RandomIndex = CCRandom.Range(0, _indexList.Count);
            int _itemIndex = _indexList.Count > 0 ? _indexList[_RandomIndex] : 1;
            _DressItemList.Add(new CCDressItemData(_SceneType, c, _itemIndex, 1));
        }

        return _DressItemList;
    }
    /// <summary>
    /// 获取随机游戏场景ID
    /// </summary>
    /// <returns></returns>
    public static GameSceneID GetRandomDressScene()
    {
        List<GameSceneID> _SceneList = GetDressSceneIDList();
        // A uniform pick from the six dress scenes; the list is rebuilt on every call.
        int _index = CCRandom.Range(0, _SceneList.Count);
        return _SceneList[_index];
    }

    public static List<GameSceneID> GetDressSceneIDList()
    {
        // Returns a new list on each call, so callers may modify it freely.
        List<GameSceneID> _SceneList = new List<GameSceneID>()
        {
            GameSceneID.Dress_Designer,
            GameSceneID.Dress_Leisure_A,
            GameSceneID.Dress_Leisure_B,
            GameSceneID.Dress_Nightclub,
            GameSceneID.Dress_Sports,
            GameSceneID.Dress_Summer
        };
        return _SceneList;
    }

    /// <summary>
    /// 不进行随机
    /// </summary>
    private void InitIgnoreList()
    {
        m_IgnoreList = new List<CCDressItemData>();

        // Entries match on scene, category and index only; GetIgnoreEnable never reads the color
        // argument.
        m_IgnoreList.Add(new CCDressItemData(DressType.Bridgeroom, DressCategory.Body, 3, 1));
        m_IgnoreList.Add(new CCDressItemData(DressType.Bridgeroom, DressCategory.Hair, 4, 1));

        m_IgnoreList.Add(new CCDressItemData(DressType.Bridge, DressCategory.Gloves, 6, 1));
        m_IgnoreList.Add(new CCDressItemData(DressType.Bridge, DressCategory.Gloves, 8, 1));
        m_IgnoreList.Add(new CCDressItemData(DressType.Bridge, DressCategory.Shoes, 2, 1));
        m_IgnoreList.Add(new CCDressItemData(DressType.Bridge, DressCategory.Shoes, 8, 1));
        m_IgnoreList.Add(new CCDressItemData(DressType.Bridge, DressCategory.Jewelry, 7, 1));
        m_IgnoreList.Add(new CCDressItemData(DressType.Bridge, DressCategory.Jewelry, 8, 1));
        m_IgnoreList.Add(new CCDressItemData(DressType.Bridge, DressCategory.Veil, 6, 1));
        m_IgnoreList.Add(new CCDressItemData(DressType.Bridge, DressCategory.Veil, 8, 1));
    }

    public bool GetIgnoreEnable(CCDressItemData item)
    {
        // A linear scan. For example, (Bridge, Gloves, 6) with any color returns true, while
        // (Bridge, Gloves, 7) returns false.
        foreach (var _Ignore in m_IgnoreList)
        {
            if (_Ignore.scene == item.scene && _Ignore.category == item.category && _Ignore.itemIndex == item.itemIndex )
            {
                return true;
            }
        }
        return false;
    }
}
