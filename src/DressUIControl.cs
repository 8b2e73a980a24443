/*
 * Drives the dress-up screen's two scrolling lists: a row of category tabs and a grid of item
 * buttons for the chosen category. InitCategory builds the tabs and opens one. Each tab click runs
 * a coroutine that slides the grid out, rebuilds it from catalogue items or saved player designs,
 * and slides it back in. Item clicks put items on or take them off the character given by
 * SetCharacter, save the outfit, award stars on first try-ons and mark the category finished in
 * m_ProcessData, which GetFinishedScore reads. Player design icons are loaded from disk in Start
 * and destroyed in OnDestroy.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using strange.extensions.signal.impl;
using TabTale;
using System.IO;
using System;
using UnityEngine.UI;
using TabTale.Zenmenia;

public class DressUIControl : GameView
{
    [Inject]
    public GameMainController m_MainControl { get; set; }
    [Inject]
    public CCCharacterManager m_CharacterManager { get; set; }
    [Inject]
    public GameData m_GameDress { get; set; }
    [Inject]
    public DressColorInitSignal m_ColorInitSingal { get; set; }
    [Inject]
    public DressColorBarShowSignal m_ColorBarShowSingal { get; set; }
    [Inject]
    public DressSceneChangeDress dressChange { get; set; }

    [Inject]
    public DressSceneCategoryBtnClick dressCategoryClick { get; set; }

    /// <summary>
    /// Category whose items the grid shows; UpdateList, LoadItemList and CheckSetselected all read
    /// it.
    /// </summary>
    DressCategory m_DressCategory;
    DressCategoryButton m_SelectedCategory;

    /// <summary>
    /// Items already tried on while this view lives; PlayStar uses it so each item awards stars
    /// only once.
    /// </summary>
    public List<CCDressItemData> m_DressHistory;

    [SerializeField]
    CCScrollControl m_CategoryScroll;
    [SerializeField]
    CCScrollControl m_ItemScroll;

    DressType m_CurSceneType;

    /// <summary>
    /// Buttons of the current catalogue category only; LoadItemList rebuilds it and Setselected
    /// scans it.
    /// </summary>
    List<DressItemButton> m_ButtonList = new List<DressItemButton>();
    CCCharacterControl m_CharacterControl;
    /// <summary>
    /// Records which categories the player has finished; GetFinishedScore passes it the scene's
    /// category count.
    /// </summary>
    SceneProcessData<DressCategory> m_ProcessData;
    List<DressPlayerItemButton> m_DesignButtonList = new List<DressPlayerItemButton>();
    //key - iconIndex, value - appropriate icon sprite
    Dictionary<int,Sprite> PlayerDesignSpr = new Dictionary<int,Sprite>();

    /// <summary>
    /// Must be called before InitCategory or any click, since those read m_CharacterControl without
    /// a null check.
    /// </summary>
    public void SetCharacter(CCCharacterControl character)
    {
        m_CharacterControl = character;
    }

    protected override void Start()
    {
        base.Start();

        m_DressHistory = new List<CCDressItemData>();

        // Icons are loaded before any list is built so LoadPlayerItemList can look them up by
        // iconIndex.
        PreLoadIconSpr();
        m_ProcessData = new SceneProcessData<DressCategory>();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        DestroySprite();
    }

    /// <summary>
    /// Creates one tab per category of the scene and opens the first one, or the PlayerDesign tab
    /// when the character is Bridge and isFromDesign is set. An empty category array throws on the
    /// first index.
    /// </summary>
    public void InitCategory(DressType _SceneType)
    {
        m_CurSceneType = _SceneType;

        DressCategory[] categorys = DressData.Instance.GetSceneCategory(m_CurSceneType);
        DressCategory defaultCategory = categorys[0];

        foreach (DressCategory category in categorys)
        {
            DressCategoryButton button = DressCategoryButton.Create(_SceneType, category, m_CategoryScroll.GridGroup.transform);
            button.onCategoryClick = OnCategoryClick;
            
            if (m_CharacterControl.CharacterID == GameCharacterID.Bridge && GownDesignData.Instance.isFromDesign)
            {
                //user just finished the design and game is just come back to dress scene
                if (button.Category == DressCategory.PlayerDesign)
                {
                    OnCategoryClick(button);
                    // Cleared here so later visits open the default category instead.
                    GownDesignData.Instance.isFromDesign = false;
                }
            }
            else
            {
                if (button.Category == defaultCategory)
                {
                    OnCategoryClick(button);
                }
            }
        }
    }

    /// <summary>
    /// Moves the highlight to the clicked tab and rebuilds the grid; clicking the tab already open
    /// still rebuilds it.
    /// </summary>
    void OnCategoryClick(DressCategoryButton button)
    {
        if (m_SelectedCategory != null)
        {
            m_SelectedCategory.SetUnSeclected();
        }

        button.SetSelected();
        m_SelectedCategory = button;
        SetCategory(button.Category);
        CCDragButton.Clear();
    }

    public void SetCategory(DressCategory category)
    {
        m_DressCategory = category;
        StartCoroutine(UpdateList());
    }

    /// <summary>
    /// Touch and scrolling are turned off for the whole swap and come back on only after the second
    /// slide has finished.
    /// </summary>
    IEnumerator UpdateList()
    {
        m_MainControl.SetTouchEnable(false);
        m_ItemScroll.ScrollRect.enabled = false;

        RectTransform rectTrans = m_ItemScroll.GridGroup.GetComponent<RectTransform>();

        // Slides the grid down over 0.3 s and waits for the slide to end before clearing, so the
        // old buttons are removed after they have moved away.
        CCAction.MoveLocalY(m_ItemScroll.GridGroup.gameObject, -768.0F, 0.3f, LeanTweenType.linear);
        yield return new WaitForSeconds(0.3f);

        m_ItemScroll.Clear();
        yield return new WaitForEndOfFrame();

        if (m_DressCategory == DressCategory.PlayerDesign)
        {
            LoadPlayerItemList();
        }
        else
        {
            LoadItemList();
        }

        // Gives the grid a frame with the new buttons before its height is read for the start
        // position.
        yield return new WaitForEndOfFrame();

        // Starts the grid at its own height and slides it down to 0, so the new list enters from
        // the opposite side to where the old one left.
        CCPosition.SetLocal_Y(m_ItemScroll.GridGroup.transform, rectTrans.GetHeight());
        CCAction.MoveLocalY(m_ItemScroll.GridGroup.gameObject, 0.0F, 0.3f, LeanTweenType.linear);
        yield return new WaitForSeconds(0.3f);

        m_ItemScroll.ScrollRect.enabled = true;
        m_MainControl.SetTouchEnable(true);

        // Dispatched only after the grid is back in place and touch is restored.
        dressCategoryClick.Dispatch(m_DressCategory);
    }

    /// <summary>
    /// New buttons start unselected; the CheckSetselected call at the end of LoadItemList then
    /// marks worn items.
    /// </summary>
    DressItemButton CreateItemButton(CCDressItemData _data)
    {
        DressItemButton button = DressItemButton.Create(m_ItemScroll.GridGroup.transform, _data);
        button.LoadIconPrefabs(_data);
        button.onDressItemClick = OnItemClick;

        button.SetUnSelected();

        return button;
    }

    DressPlayerItemButton CreatePlayerItemButton(GownDesignDressData _data, int index, Sprite iconSpr)
    {
        DressPlayerItemButton button = DressPlayerItemButton.Create(m_ItemScroll.GridGroup.transform);
        button.index = index;
        button.LoadIconPrefabs(_data, button.index, iconSpr);
        button.onDressItemClick = OnDesignItemClick;

        return button;
    }

    DressItemButton m_selectedButton;
    /// <summary>
    /// Toggles an item: clicking the item already worn in its category removes it, anything else
    /// puts it on. Either way the basic layer is re-added, the outfit saved, the highlights
    /// refreshed and the category counted as finished.
    /// </summary>
    void OnItemClick(DressItemButton button)
    {
        if (button == null)
        {
            return;
        }

        WeddingBookPopup.HadSceneFinished = true;
        CCDressItemData data = button.ItemData;

        // click the dressed item
        CCDressItemData curDress = m_CharacterControl.Dress.GetDressItem(data.category);
        
        // Equality with the worn item of the same category decides between take-off and try-on.
        if (curDress == data)
        {
            button.SetUnSelected();

            m_CharacterControl.Dress.RemoveDress(data);

            if (DressData.EnableColor(data.category))
            {
                m_ColorBarShowSingal.Dispatch(false);
            }
        }
        // first try on
        else
        {
            // The colour bar is shown only for categories that allow colour.
            Setselected(data);
            m_CharacterControl.Dress.AddDress(data);
            m_ColorInitSingal.Dispatch(data);
            PlayStar(data);
            dressChange.Dispatch(data.category);

            if (DressData.EnableColor(data.category))
            {
                m_ColorBarShowSingal.Dispatch(true);
            }

            m_CharacterControl.Dress.AddDressEffect(data.category);
            CCSound.Play(GameAudioType.Character_Change_Dress);
        }

        // Wearing a catalogue dress drops the current design, so a later click on that design
        // passes the same-design check in OnDesignItemClick.
        if (m_DressCategory == DressCategory.Dress)
        {
            GownDesignData.Instance.curDress = default(GownDesignDressData);
        }

        if (m_DressCategory == DressCategory.Bouquets)
        {
            GameObject obj = m_CharacterControl.Dress.GetDressObject(DressCategory.Bouquets);
            // Assumes the bouquet object has a ParticleSystem child.
            if (obj != null)
                obj.GetComponentInChildren<ParticleSystem>().Play();
        }

        m_CharacterControl.Dress.AddBasic();
        m_CharacterManager.SaveCharacterDress(m_CharacterControl);
        // Re-marks buttons for every item still worn after the take-off or replacement above.
        CheckSetselected();

        m_ProcessData.AddFinished(data.category);
    }

    DressPlayerItemButton m_SelectedPlayerButton;
    /// <summary>
    /// Puts a saved player design on: clears every slot the design touches, adds its top, bottom,
    /// corsage, belt and sleeve, then recolours top and bottom through their procedural materials.
    /// </summary>
    void OnDesignItemClick(DressPlayerItemButton button)
    {
        if (button == null)
        {
            return;
        }
        WeddingBookPopup.HadSceneFinished = true;
        GownDesignDressData data = button.DressData;

        // Clicking the design already worn returns before anything changes.
        if (data == GownDesignData.Instance.curDress)
        {
            return;
        }

        if (m_SelectedPlayerButton != null)
        {
            m_SelectedPlayerButton.SetUnSelected();
        }

        button.SetSelected();
        m_SelectedPlayerButton = button;

        m_CharacterControl.Dress.RemoveDress(DressCategory.Dress);
        m_CharacterControl.Dress.RemoveDress(data.topItemData.category);
        m_CharacterControl.Dress.RemoveDress(data.bottomItemData.category);
        m_CharacterControl.Dress.RemoveDress(DressCategory.Corsage);
        m_CharacterControl.Dress.RemoveDress(DressCategory.Belt);
        m_CharacterControl.Dress.RemoveDress(DressCategory.Sleeve);

        m_CharacterControl.Dress.AddDress(data.topItemData, 1, 1);
        m_CharacterControl.Dress.AddDressEffect(data.topItemData.category);

        m_CharacterControl.Dress.AddDress(data.bottomItemData, 1, 1);
        m_CharacterControl.Dress.AddDressEffect(data.bottomItemData.category);

        m_CharacterControl.Dress.AddDress(data.corsageItemData);
        m_CharacterControl.Dress.AddDressEffect(data.corsageItemData.category);

        m_CharacterControl.Dress.AddDress(data.beltItemData);
        m_CharacterControl.Dress.AddDressEffect(data.beltItemData.category);

        m_CharacterControl.Dress.AddDress(data.sleeveItemData);
        // The sleeve effect is added only when the sleeve item produced an object.
        if (m_CharacterControl.Dress.GetDressObject(DressCategory.Sleeve) != null)
        {
            m_CharacterControl.Dress.AddDressEffect(data.sleeveItemData.category);
        }

        // Materials come from MainCharacter, not m_CharacterControl; both the Top and Bottom
        // objects must exist or this throws.
        Material topMat = m_CharacterManager.MainCharacter.Dress.GetDressObject(DressCategory.Top).GetComponentInChildren<SkinnedMeshRenderer>().material;
        Material[] bottomMat = m_CharacterManager.MainCharacter.Dress.GetDressObject(DressCategory.Bottom).GetComponentInChildren<SkinnedMeshRenderer>().materials;
        // Maps texture and colour into one selection value with four slots per texID: texID 2 and
        // colorID 3 give (2-1)*4+3 = 7.
        float testIndex = (data.texID-1) * 4 + data.colorID ;
        UpdateMat(topMat, bottomMat, testIndex);
        GownDesignData.Instance.curDress = data;
        dressChange.Dispatch(DressCategory.PlayerDesign);
        CCSound.Play(GameAudioType.Character_Change_Dress);

        m_ProcessData.AddFinished(DressCategory.PlayerDesign);
    }

    /// <summary>
    /// Sets the selection on bottom material 0 and rebuilds it first, because the other bottom
    /// submesh materials copy its _MainTex afterwards; the top is set the same way. The as casts
    /// yield null for a material that is not procedural.
    /// </summary>
    void UpdateMat(Material topMat, Material[] bottomMat, float testIndex)
    {
        for (int i = 0; i < bottomMat.Length; i++)//its a procedual material , for each slot submesh it was generate a new material
        { 
            if (i == 0)
            {
                ProceduralMaterial bottomProcMat = bottomMat[0] as ProceduralMaterial;
            
                bottomProcMat.SetProceduralFloat("Input_Selection", testIndex);
                bottomProcMat.RebuildTexturesImmediately();
            }
            else
            {
                bottomMat[i].SetTexture("_MainTex", bottomMat[0].GetTexture("_MainTex")); ;
            }
        }
        
        ProceduralMaterial topProcMat = topMat as ProceduralMaterial;
        topProcMat.SetProceduralFloat("Input_Selection", testIndex);
        topProcMat.RebuildTexturesImmediately();
    }

    bool InDressHistory(CCDressItemData _data)
    {
        return m_DressHistory.Contains(_data);
    }

    /// <summary>
    /// Dress scene stars go to the progress bar only the first time an item is tried on in this
    /// view.
    /// </summary>
    void PlayStar(CCDressItemData _ItemData)
    {
        if (!InDressHistory(_ItemData))
        {
            int value = GameData.Instance.GetSceneStar(GameSceneID.Dress, SceneStarState.Released);
            GameSignal.Instance.ProcessBarAdd(value);
            m_DressHistory.Add(_ItemData);
        }
    }

    /// <summary>
    /// Highlights the button holding this item and clears the buttons that IsDiffType reports for
    /// it; other buttons keep their state.
    /// </summary>
    void Setselected(CCDressItemData _data)
    {
        foreach (DressItemButton button in m_ButtonList)
        {
            if (button.ItemData == _data)
            {
                button.SetSelected();
            }

            if (button.ItemData.IsDiffType(_data))
            {
                button.SetUnSelected();
            }
        }
    }

    /// <summary>
    /// Walks everything the character wears and highlights each item that belongs to the open
    /// category.
    /// </summary>
    void CheckSetselected() 
    {
        List<CCDressItemData> _Datas = m_CharacterControl.Dress.GetDressData();
        foreach (CCDressItemData data in _Datas)
        {
            // Acessory include several category , but only one button for all , so check out here
            DressCategory category = data.category;
            if (category.IsAcessory())
            {
                category = DressCategory.Acessory;
            }

            if (category == m_DressCategory)
            {
                Setselected(data);
            }
        }
    }

    /// <summary>
    /// Builds catalogue buttons in GetSortList order. When the category has locks, position 0 stays
    /// open and from position 1 on a pattern of three repeats: none, isVideoReward, isBookReward.
    /// For example, i=2 gives (2-1)%3=1, a video reward named &lt;scene&gt;_&lt;category&gt;_3, and
    /// i=3 gives 2, a book reward named ..._4.
    /// </summary>
    void LoadItemList()
    {
        GridInfo info = m_DressCategory.GetGridInfo();
        m_ItemScroll.GridGroup.padding = info.padding;
        m_ItemScroll.GridGroup.cellSize = info.cellSize;
        m_ItemScroll.GridGroup.spacing = info.spacing;

        m_ButtonList.Clear();
        bool isLockEnable = m_DressCategory.GetLockEnable();
        List<CCDressItemData> sortedlist = GetSortList(m_DressCategory);

        int i = 0;
        foreach (CCDressItemData itemdata in sortedlist)
        {
            DressItemButton button = CreateItemButton(itemdata);
            m_ButtonList.Add(button);

            if (!isLockEnable)
            {
                continue;
            }

            if (i != 0)
            {
                string name = m_CurSceneType.ToString() + "_" + m_DressCategory.ToString() + "_" + (i + 1).ToString();
                bool isVideoReward = (i - 1) % 3 == 1;
                bool isBookReward = (i - 1) % 3 == 2;

                if (isVideoReward)
                {
                    button.SetLockState(false,name);
                }
                else if (isBookReward)
                {
                    button.SetLockState(true, name);
                }
            }
            i++;
        }

         m_ItemScroll.InitSize();
        m_ItemScroll.SetGridEnable(true);
        // Marks worn items once every button exists.
        CheckSetselected();
    }

    /// <summary>
    /// Builds the design grid: the go-to-design button first, then one button per saved design that
    /// has an icon, indexed from 1. The design equal to curDress is highlighted and becomes the
    /// selected button.
    /// </summary>
    void LoadPlayerItemList()
    {
        GridInfo info = m_DressCategory.GetGridInfo();
        m_ItemScroll.GridGroup.padding = info.padding;
        m_ItemScroll.GridGroup.cellSize = info.cellSize;
        m_ItemScroll.GridGroup.spacing = info.spacing;

        m_DesignButtonList.Clear();

        //+ button
        CCLoad.LoadGameObject("dress_gotodesignbutton", m_ItemScroll.GridGroup.transform, true);

        for (int i = 0; i < GownDesignData.Instance.dressDataList.Count; i++)
        {
            GownDesignDressData itemdata = GownDesignData.Instance.dressDataList[i];
            Sprite iconSpr = GetGownSprite(itemdata.iconIndex);
            // Designs whose icon file was missing or failed to load are skipped, so there can be
            // fewer buttons than designs.
            if (iconSpr == null)
            {
                Debug.LogError("================spr == null\n designdata = " + itemdata.ToString());
                continue;
            }

            DressPlayerItemButton button = CreatePlayerItemButton(itemdata, i+1, iconSpr);
            m_DesignButtonList.Add(button);
            button.SetUnSelected();
            if (button.DressData == GownDesignData.Instance.curDress)
            {
                button.SetSelected();

                if (m_SelectedPlayerButton != null)
                {
                    m_SelectedPlayerButton.SetUnSelected();
                }
                m_SelectedPlayerButton = button;
            }
        }

        m_ItemScroll.InitSize();
        m_ItemScroll.SetGridEnable(true);
    }

    /// <summary>
    /// Loads each saved design's icon file into PlayerDesignSpr by iconIndex. Missing files are
    /// skipped, a failed load is stored as null, and a repeated iconIndex makes Dictionary.Add
    /// throw.
    /// </summary>
    private void PreLoadIconSpr()
    {
        List<GownDesignDressData> datas = GownDesignData.Instance.dressDataList;

        foreach (GownDesignDressData d in datas)
        {
            string path = d.GetIconPath();
            if (File.Exists(path))
            {

                Sprite spr = CCTool.GetSprite(path);
                if (spr == null)
                {
                    Debug.LogError(spr + "=============================tSprite");
                }
                PlayerDesignSpr.Add(d.iconIndex, spr);
            }
        }
    }

    /// <summary>
    /// Expands each non-ignored pattern into its colour variants, colorID 1 to colorCount, keyed by
    /// the colorID 1 item. With one colour the variants are returned pattern by pattern. Otherwise
    /// the list is built in colorCount passes: in pass i each pattern, in key order, adds the
    /// colour at position i of its own shuffled permutation, so every variant appears exactly once.
    /// </summary>
    List<CCDressItemData> GetSortList(DressCategory category)
    {
        //key = Dressdata with the single colorid means the special pattern, ex OneColorPattern_001
        //value = all colorid pattern, ex OnePattern_001 ~ OnePattern_003
        Dictionary<CCDressItemData, List<CCDressItemData>> dict = new Dictionary<CCDressItemData, List<CCDressItemData>>();

        int colorCount = m_CurSceneType.GetColorCount(category);
        int count = DressData.Instance.GetCount(m_CurSceneType, category);
        for (int i = 1; i <= count; i++)
        {
            CCDressItemData key = new CCDressItemData(m_CurSceneType, category, i, 1);

            if (DressData.Instance.GetIgnoreEnable(key))
            {
                continue;
            }

            //Data order 1 2 3 1 2 3 ....
            List<CCDressItemData> value = new List<CCDressItemData>();

            for (int j = 1; j <= colorCount; j++)
            {
                CCDressItemData value_data = new CCDressItemData(m_CurSceneType, category, i, j);
                value.Add(value_data);
            }

            dict.Add(key, value);
        }


        List<CCDressItemData> sortedlist = new List<CCDressItemData>();
        if(colorCount == 1)
        {
            foreach (KeyValuePair<CCDressItemData, List<CCDressItemData>> pair in dict)
            {
                foreach (CCDressItemData data in pair.Value)
                {
                    sortedlist.Add(data);
                }
            }
            return sortedlist;
        }

        List<CCDressItemData> keylist = new List<CCDressItemData>();
        foreach (KeyValuePair<CCDressItemData, List<CCDressItemData>> pair in dict)
        {
            keylist.Add(pair.Key);
        }

        // The fixed seed gives the same order on every call. keyRd draws from rd before valueRd,
        // so removing or reordering it changes every shuffled order.
        System.Random rd = new System.Random(845145);

        int keyCount = keylist.Count;
        Dictionary<int, List<int>> keyRd = GetRandomDict(colorCount, keyCount, rd);
        Dictionary<int, List<int>> valueRd = GetRandomDict(keyCount, colorCount, rd);

        // Example with 2 patterns and 3 colours: if valueRd[0] is [2,0,1], the first pattern adds
        // colour index 2 in pass 0, index 0 in pass 1 and index 1 in pass 2.
        for (int i = 0; i < colorCount; i++)
        {
            for (int j = 0; j < keyCount; j++)
            {
                int index = keyRd[i][j];
                // order 1 1 1 ... 2 2 2 ... 3 3 3...
                CCDressItemData key_data = keylist[j];

                List<int> valueList = valueRd[j];
                //sort for value.key
                int value_index = valueList[i];
                // order 1 1 1 ... 2 2 2 ... 3 3 3...
                CCDressItemData value_data = dict[key_data][value_index];

                sortedlist.Add(value_data);
            }
        }

        return sortedlist;
    }

    /// <summary>
    /// Returns size independent permutations of 0 to listsize-1, keyed 0 to size-1, all drawn from
    /// the same generator.
    /// </summary>
    Dictionary<int, List<int>> GetRandomDict(int size, int listsize, System.Random rd)
    {
        Dictionary<int, List<int>> dict = new Dictionary<int, List<int>>();

        for (int i = 0; i < size; i++)
        {
            dict.Add(i, GetRandonList(listsize, rd));
        }

        return dict;
    }

    /// <summary>
    /// Fisher-Yates 
    /// </summary>
    List<int> GetRandonList(int size, System.Random rd)
    {
        List<int> array = new List<int>();
        for (int i = 0; i < size; i++)
        {
            array.Add(i);
        }

        // rd.Next(i, size) picks from i to size-1, so each slot swaps with itself or a later slot;
        // a size of 0 returns an empty list.
        for (int i = 0; i < size; i++)
        {
            int rdNumber = rd.Next(i, size);
            int value = array[i];
            array[i] = array[rdNumber];
            array[rdNumber] = value;
        }

        return array;
    }

    /// <summary>
    /// Counts against all categories of the current scene type, which is set only by InitCategory.
    /// </summary>
    public float GetFinishedScore()
    {
        DressCategory[] categorys = DressData.Instance.GetSceneCategory(m_CurSceneType);
        return m_ProcessData.GetFinishedScore(categorys.Length);
    }

    /// <summary>
    /// Destroys the cached sprite objects and leaves the cache empty; OnDestroy calls it.
    /// </summary>
    public void DestroySprite()
    {
        foreach (KeyValuePair<int, Sprite> kv in PlayerDesignSpr)
        {
            if (kv.Value != null)
            {
                Sprite.Destroy(kv.Value);
            }
        }
        PlayerDesignSpr.Clear();
    }

    /// <summary>
    /// Returns null both for an unknown iconIndex and for a sprite that failed to load.
    /// </summary>
    private Sprite GetGownSprite(int index)
    {
        if (PlayerDesignSpr.ContainsKey(index))
        {
            return PlayerDesignSpr[index];
        }
        return null;
    }

    /// <summary>
    /// Rebuilds the design grid at once with no slide-out and tweens it back to 0.
    /// </summary>
    public void ReloadGownUI()
    {
        m_DressCategory = DressCategory.PlayerDesign;
        m_ItemScroll.Clear();
        LoadPlayerItemList();
        RectTransform rectTrans = m_ItemScroll.GridGroup.GetComponent<RectTransform>();
        CCAction.MoveLocalY(m_ItemScroll.GridGroup.gameObject, 0.0F, 0.3f, LeanTweenType.linear);
    }
}
