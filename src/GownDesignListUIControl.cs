/*
 * Drives the gown design dressing panel: it builds category buttons, fills a scroll list with
 * item, corsage or fabric buttons for the shown category or step, and applies clicks to the main
 * character's dress. A category click or a step signal leads to UpdateList, whose coroutine slides
 * the old grid out, rebuilds it through LoadItemList, LoadCorsageList or InitFabric, and slides it
 * back in. Click handlers add or remove dress items, award stars, dispatch poses, count analytics
 * once each, and report finished steps through stepFinishSignal. curStep, m_DressCategory and
 * curScroll are shared state that UpdateList, the builders and the handlers all read.
 */
using UnityEngine;
using System.Collections;
using TabTale;
using Zenmenia = TabTale.Zenmenia;
using System.Collections.Generic;

public class GownDesignListUIControl : GameView
{
    [Inject]
    public GameMainController m_MainControl { get; set; }

    [Inject]
    public CCCharacterManager m_CharacterManager { get; set; }

    [Inject]
    public Zenmenia.GameData m_GameDress { get; set; }

    [Inject]
    public DressColorInitSignal m_ColorInitSingal { get; set; }

    [Inject]
    public DressColorBarShowSignal m_ColorBarShowSingal { get; set; }

    [Inject]
    public DressSceneChangeDress dressChange { get; set; }

    [Inject]
    public GownDesignStepFinishSignal stepFinishSignal { get; set; }

    [Inject]
    public GownDesignStepUIControlSignal stepSignal { get; set; }

    [Inject]
    public GownDesignAnimSignal animSignal { get; set; }

    /// <summary>
    /// Category whose list is shown; UpdateList, the Create methods and both click handlers read it
    /// to choose scroll and behaviour.
    /// </summary>
    DressCategory m_DressCategory;
    GownDesignCategoryButton m_SelectedCategory;
    GownDesignFabricButton m_SelectedFabric;

    /// <summary>
    /// Buttons of the current plain item list; LoadItemList clears and refills it and Setselected
    /// scans it to update highlights.
    /// </summary>
    List<GownDesignItemButton> m_ButtonList = new List<GownDesignItemButton>();
    List<GownDesignCorsageButton> m_CorsageList = new List<GownDesignCorsageButton>();
    /// <summary>
    /// Items already worn in this view; PlayStar grants stars only for items not yet in here.
    /// </summary>
    public List<CCDressItemData> m_DressHistory;
    /// <summary>
    /// Categories picked at least once in this view; having both Top and Bottom here completes the
    /// Shape step.
    /// </summary>
    List<DressCategory> m_FinishCategoryList;

    [SerializeField]
    Transform m_CategoryScroll;

    [SerializeField]
    CCScrollControl m_ItemScroll;

    [SerializeField]
    CCScrollControl m_EmbroideryScroll;

    /// <summary>
    /// stepChangeUI is added here and removed in RemoveListeners, so step changes only reach this
    /// view while it is listening.
    /// </summary>
    protected override void AddListeners()
    {
        base.AddListeners();
        stepSignal.AddListener(stepChangeUI);
    }

    protected override void RemoveListeners()
    {
        stepSignal.RemoveListener(stepChangeUI);
        base.RemoveListeners();
    }

    protected override void Start()
    {
        base.Start();
        // Both lists are created here, before any item click can reach PlayStar or the finish
        // checks.
        m_DressHistory = new List<CCDressItemData>();
        m_FinishCategoryList = new List<DressCategory>();

        InitCategory(DressType.GownDesign);
        InitColorDic();
    }

    private DressType m_CurSceneType;
    /// <summary>
    /// Creates one button per scene category in order, stopping at the first Belt, so it and every
    /// later category get no button. Each OK mark starts hidden until an item of that category is
    /// chosen.
    /// </summary>
    public void InitCategory(DressType _SceneType)
    {
        m_CurSceneType = _SceneType;

        DressCategory[] categories = DressData.Instance.GetSceneCategory(m_CurSceneType);
        foreach (var category in categories)
        {
            if (category == DressCategory.Belt)
                break; //tiara will be done in step 5

            var btn = GownDesignCategoryButton.Create(category, m_CategoryScroll);
            btn.onCategoryClick = OnCategoryClick;
            btn.OkImage.SetActive(false);

            // Clicking Top during setup selects it and starts its list load before its button is
            // stored in m_CategoryBtnList.
            if (btn.Category == DressCategory.Top)
            {
                OnCategoryClick(btn);
            }

            m_CategoryBtnList.Add(btn);

        }
    }

    /// <summary>
    /// Moves the highlight to the clicked button and loads its list; lastSelectedCategory lets the
    /// Shape step return to this category later.
    /// </summary>
    void OnCategoryClick(GownDesignCategoryButton button)
    {
        if(m_SelectedCategory != null)
            m_SelectedCategory.SetUnSeclected();
        button.SetSelected();
        m_SelectedCategory = button;
        SetCategory(button.Category);

        lastSelectedCategory = button.Category;
        CCDragButton.Clear();
    }

    void SetCategory(DressCategory category)
    {
        m_DressCategory = category;
        StartCoroutine(UpdateList());
    }
    private CCScrollControl curScroll;
    private DressCategory lastSelectedCategory;
    /// <summary>
    /// Coroutine that swaps the visible list with touch disabled for its whole run. Belt, Corsage
    /// and the Fabric step use the embroidery scroll, everything else the item scroll. The grid
    /// slides to -768 over 0.3 s, is cleared and refilled, then is placed at its new height and
    /// slid back to 0.
    /// </summary>
    IEnumerator UpdateList()
    {
        m_MainControl.SetTouchEnable(false);
        if (m_DressCategory == DressCategory.Belt || m_DressCategory == DressCategory.Corsage || curStep == GownDesignStepType.Fabric)
        {
            curScroll = m_EmbroideryScroll;
        }
        else
        {
            curScroll = m_ItemScroll;
        }
        curScroll.ScrollRect.enabled = false;
        var rectTrans = curScroll.GridGroup.GetComponent<RectTransform>();
        CCAction.MoveLocalY(curScroll.GridGroup.gameObject, -768f, 0.3f);
        yield return new WaitForSeconds(0.3f);
        curScroll.Clear();

        // Waits a frame after Clear before the grid is refilled.
        yield return new WaitForEndOfFrame();
        if(curStep==GownDesignStepType.Fabric)
            InitFabric();
        else
            LoadItemList();
        // A frame passes so the refilled grid's RectTransform height is known before the grid is
        // placed at that height.
        yield return new WaitForEndOfFrame();
        CCPosition.SetLocal_Y(curScroll.GridGroup.transform, rectTrans.GetHeight());
        CCAction.MoveLocalY(curScroll.GridGroup.gameObject, 0f, 0.3f);
        yield return new WaitForSeconds(0.3f);
        // Scrolling and touch come back only after both slides have finished.
        curScroll.ScrollRect.enabled = true;
        m_MainControl.SetTouchEnable(true);
    }

    /// <summary>
    /// Belt buttons go into the embroidery grid and all others into the item grid, matching the
    /// scroll UpdateList picks for those categories.
    /// </summary>
    GownDesignItemButton CreateItemButton(CCDressItemData _data)
    {
        if (m_DressCategory == DressCategory.Belt)
        {
            var button = GownDesignItemButton.Create(m_EmbroideryScroll.GridGroup.transform, _data);
            button.onDressItemClick = OnItemClick;
            button.SetUnSelected();
            return button;
        }
        else
        {
            var button = GownDesignItemButton.Create(m_ItemScroll.GridGroup.transform, _data);
            button.onDressItemClick = OnItemClick;
            button.SetUnSelected();
            return button;
        }
    }

    /// <summary>
    /// Parents the button to curScroll, so UpdateList must have chosen the scroll before this runs.
    /// </summary>
    GownDesignCorsageButton CreateCorsageButton(CCDressItemData _data)
    {
        var button = GownDesignCorsageButton.Create(curScroll.GridGroup.transform, _data);
        button.onDressItemClick = OnCorsageClick;
        button.SetUnSelected();
        return button;
    }
    GownDesignCorsageButton m_selectedCorButton;
    /// <summary>
    /// Toggles a corsage: clicking the worn one takes it off; any other is put on with colour
    /// setup, stars, effect and sound. The pose and finish entry apply only while the Corsage
    /// category is shown, and the stage count is sent at most once per view after the first flow.
    /// Highlights are then refreshed from what is worn.
    /// </summary>
    void OnCorsageClick(GownDesignCorsageButton button)
    {
        if(button == null)
            return;

        var itemData = button.ItemData;
        var wornItem = m_CharacterManager.MainCharacter.Dress.GetDressItem(itemData.category);
        if (wornItem == itemData)
        {
            button.SetUnSelected();
            m_CharacterManager.MainCharacter.Dress.RemoveDress(itemData);
            m_selectedCorButton = null;
        }
        else
        {
            Setselected(itemData);

            m_CharacterManager.MainCharacter.Dress.AddDress(itemData);
            m_ColorInitSingal.Dispatch(itemData);

            PlayStar(itemData);

            dressChange.Dispatch(itemData.category);
            if (DressData.EnableColor(itemData.category))
            {
                m_ColorBarShowSingal.Dispatch(true);
            }

            m_CharacterManager.MainCharacter.Dress.AddDressEffect(itemData.category);
            CCSound.Play(GameAudioType.Character_Change_Dress);

            switch (m_DressCategory)
            {
                case DressCategory.Corsage:
                    {
                        RandomAnim();
                        if(!m_FinishCategoryList.Contains(DressCategory.Corsage))
                            m_FinishCategoryList.Add(m_DressCategory);
                        animSignal.Dispatch(curAnimData);
                    }
                    break;
            }
            if (CCBehavior.FirstFlowFinished &&!decoFin)
            {
                CCFlurry.Count("GownDesign_Stage_4_decoration_selected");
                decoFin = true;
            }
            m_selectedCorButton = button;
        }
        dressItemData = itemData;
        CheckSetselect();
    }

    /// <summary>
    /// Rebuilds the chosen corsage for the current bottom, since a corsage index is style*100 plus
    /// the bottom's itemIndex. Example: button Index 305 with bottom itemIndex 7 gives style 3 and
    /// index 307, keeping the old colour.
    /// </summary>
    void ReloadCorsage()
    {
        if(m_selectedCorButton==null)
            return;
        var curBottom = m_CharacterManager.MainCharacter.Dress.GetDressItem(DressCategory.Bottom);
        int style = m_selectedCorButton.Index/100;
        int realIndex = style * 100 + curBottom.itemIndex;
        CCDressItemData corsage = new CCDressItemData(m_CurSceneType, DressCategory.Corsage,realIndex, m_selectedCorButton.ItemData.colorIndex);
        m_CharacterManager.MainCharacter.Dress.AddDress(corsage);
    }

    private CCDressItemData dressItemData;
    /// <summary>
    /// Applies a shape item click. Re-clicking a worn sleeve or belt takes it off, while a worn top
    /// or bottom stays on. A new item is put on with colour setup, stars, effect and sound, and its
    /// category is marked done. AddBasic and the highlight refresh run on every path, including a
    /// re-click that changes nothing.
    /// </summary>
    void OnItemClick(GownDesignItemButton button)
    {
        if(button == null)
            return;

        var itemData = button.ItemData;

        var wornItem = m_CharacterManager.MainCharacter.Dress.GetDressItem(itemData.category);

        if (wornItem == itemData)
        {
            if (wornItem.category == DressCategory.Sleeve || wornItem.category == DressCategory.Belt)
            {
                button.SetUnSelected();
                m_CharacterManager.MainCharacter.Dress.RemoveDress(itemData);
                if (DressData.EnableColor(itemData.category))
                {
                    m_ColorBarShowSingal.Dispatch(false);
                }
            }   
        }
        else
        {
            Setselected(itemData);

            m_CharacterManager.MainCharacter.Dress.AddDress(itemData);
            m_ColorInitSingal.Dispatch(itemData);

            PlayStar(itemData);

            dressChange.Dispatch(itemData.category);
            if (DressData.EnableColor(itemData.category))
            {
                m_ColorBarShowSingal.Dispatch(true);
            }

            m_CharacterManager.MainCharacter.Dress.AddDressEffect(itemData.category);
            CCSound.Play(GameAudioType.Character_Change_Dress);
            // Belt picks are never recorded as finished, so they never light a category button or
            // feed the Shape check.
            if (!m_FinishCategoryList.Contains(itemData.category)&&m_DressCategory!=DressCategory.Belt)
            {
                m_FinishCategoryList.Add(itemData.category);
                foreach (var categoryButton in m_CategoryBtnList)
                {
                    if (categoryButton.Category == itemData.category)
                    {
                        categoryButton.OkImage.SetActive(true);
                        break;
                    }
                }
                // Runs whenever a category is newly finished while both Top and Bottom are in the
                // list, so it fires on the second of those two and again on a later first sleeve.
                if (m_FinishCategoryList.Contains(DressCategory.Bottom) && m_FinishCategoryList.Contains(DressCategory.Top))
                {
                    if (!CCBehavior.FirstFlowFinished)
                        CCFlurry.Count("First_Time_Flow_GownDesign_Stage_2_completed");
                    else
                        CCFlurry.Count("GownDesign_Stage_2_completed");
                    stepFinishSignal.Dispatch(GownDesignStepType.Shape);
                }
            }

            switch (m_DressCategory)
            {
                case DressCategory.Top:
                    {
                        // Each category sets its own pose, and top and bottom are also recorded in
                        // GownDesignData. Counts use the first-flow name until the first flow is
                        // done and afterwards are sent once per view.
                        curAnimData =Zenmenia.GameData.Instance.CA_GownDesign_Top;
                        GownDesignData.Instance.recordTopData = itemData;
                        if (!CCBehavior.FirstFlowFinished)
                            CCFlurry.Count("First_Time_Flow_GownDesign_Stage_2_selected_top");
                        else if(!topFin)
                        {
                            CCFlurry.Count("GownDesign_Stage_2_Complete_Top");
                            topFin = true;
                        }

                        animSignal.Dispatch(curAnimData);
                    }
                    break;
                case DressCategory.Bottom:
                    {
                        curAnimData = Zenmenia.GameData.Instance.CA_GownDesign_Bottom;
                        GownDesignData.Instance.recordBottomData = itemData;
                        animSignal.Dispatch(curAnimData);
                        if (!CCBehavior.FirstFlowFinished)
                            CCFlurry.Count("First_Time_Flow_GownDesign_Stage_2_selected_skirt");
                        else if (!skirtFin)
                        {
                            CCFlurry.Count("GownDesign_Stage_2_Complete_Skirt");
                            skirtFin = true;
                        }
                    }
                    break;
                case DressCategory.Sleeve:
                    {
                        curAnimData = Zenmenia.GameData.Instance.CA_GownDesign_Sleeve;
                        animSignal.Dispatch(curAnimData);
                        if (!CCBehavior.FirstFlowFinished)
                            CCFlurry.Count("First_Time_Flow_GownDesign_Stage_2_selected_sleeves");
                        else if (!sleevesFin)
                        {
                            CCFlurry.Count("GownDesign_Stage_2_Complete_Sleeves");
                            sleevesFin = true;
                        }
                    }
                    break;
                case DressCategory.Belt:
                    {
                        // RandomAnim may leave curAnimData unchanged, in which case the previous
                        // pose is dispatched again.
                        RandomAnim();
                        if (CCBehavior.FirstFlowFinished&&!tiaraFin)
                        {
                            CCFlurry.Count("GownDesign_Stage_5_tiara_selected");
                            tiaraFin = true;
                        }
                        animSignal.Dispatch(curAnimData);
                    }
                    break;
            }

        }
        m_CharacterManager.MainCharacter.Dress.AddBasic();
        dressItemData = itemData;
        CheckSetselected();
    }

    // Fabric

    public void InitFabric()
    {
        // Builds 12 fabric buttons: textures 1 to 3 by colours 1 to 4. The button matching
        // curTexIndex and curColorIndex is reselected and clicked again so its material is
        // reapplied; both start at 0, so no button matches before the first fabric click.
        int index = 0;
        bool isChecking = true;
        for (int i = 1; i < 4; i++)
        {
            for (int j = 1; j < 5; j++)
            {
                var button = GownDesignFabricButton.Create(i, j, m_EmbroideryScroll.GridGroup.transform);
                button.onFabricClick = OnFabricClick;
                button.SetUnSelected();
                button.texIndexId = i;
                button.colorId = j;
                if (curColorIndex == button.colorId && curTexIndex == button.texIndexId)
                {
                    button.SetSelected();

                    m_SelectedFabric = button;
                    OnFabricClick(button);
                }
                else
                {
                    button.SetUnSelected();
                }

                //lock
                if (!isChecking)
                    continue;

                // Lock pattern shared with the item lists: index 0 stays open, then (index-1)%3
                // gives 0, 1, 2 for open, silver, gold. Example: index 2 gives 1, silver, with key
                // suffix _3; index 3 is gold; index 4 is open again.
                if (index != 0)
                {
                    string lockKey = CCEnum.Get(m_CurSceneType).ToString() + "_Fabric_" + (index + 1);
                    bool isSilver = ((index - 1) % 3) == 1;
                    bool isGold = ((index - 1) % 3) == 2;
                    if (isSilver)
                        button.SetLockState(false, lockKey);
                    else if (isGold)
                        button.SetLockState(true, lockKey);
                }
                index++;
            }
        }

        m_EmbroideryScroll.InitSize();
        m_EmbroideryScroll.SetGridEnable(true);
    }
    int curTexIndex=0;
    int curColorIndex = 0;

    /// <summary>
    /// Selects a fabric, feeds its number into the top and bottom procedural materials, marks the
    /// Fabric step finished once, then dispatches a random pose.
    /// </summary>
    void OnFabricClick(GownDesignFabricButton button)
    {
        if(m_SelectedFabric != null)
            m_SelectedFabric.SetUnSelected();

        button.SetSelected();
        m_SelectedFabric = button;

        var curTop = m_CharacterManager.MainCharacter.Dress.GetDressItem(DressCategory.Top);
        var curBottom = m_CharacterManager.MainCharacter.Dress.GetDressItem(DressCategory.Bottom);
        // On the first fabric click after entering the step, top and bottom are taken off and put
        // on again with the extra arguments 1, 1, and their materials are cached; the worn items
        // were read above, before removal. The Shape step clears hasDressed so a new shape gets
        // redressed.
        if (!hasDressed)
        {
            m_CharacterManager.MainCharacter.Dress.RemoveDress(DressCategory.Top);
            m_CharacterManager.MainCharacter.Dress.RemoveDress(DressCategory.Bottom);

            m_CharacterManager.MainCharacter.Dress.AddDress(curTop, 1, 1);
            m_CharacterManager.MainCharacter.Dress.AddDress(curBottom, 1, 1);
            // Top keeps one material while bottom keeps the whole array, because UpdateMat writes
            // to every bottom slot.
            topMat = m_CharacterManager.MainCharacter.Dress.GetDressObject(DressCategory.Top).GetComponentInChildren<SkinnedMeshRenderer>().material;
            bottomMat = m_CharacterManager.MainCharacter.Dress.GetDressObject(DressCategory.Bottom).GetComponentInChildren<SkinnedMeshRenderer>().materials;
            hasDressed = true;
        }


        GownDesignData.Instance.curTexId = button.texIndexId;
        GownDesignData.Instance.curColorId = button.colorId;
        curColorIndex= button.colorId;

        curTexIndex = button.texIndexId;
        // Maps the 3x4 grid to 1 to 12: texture 2, colour 3 gives (2-1)*4+3 = 7.
        float fabricNumber = (curTexIndex - 1) * 4 + curColorIndex;

        UpdateMat(topMat,bottomMat,fabricNumber);

        if(!GownDesignData.Instance.finishStepList.Contains(GownDesignStepType.Fabric))
            stepFinishSignal.Dispatch(GownDesignStepType.Fabric);

        RandomAnim();
        if (CCBehavior.FirstFlowFinished && !fabricFin)
        {
            CCFlurry.Count("GownDesign_Stage_3_fabric_selected");
            fabricFin = true;
        }
        animSignal.Dispatch(curAnimData);
    }
    Material topMat;
    Material[] bottomMat;
    /// <summary>
    /// Sets Input_Selection on the top and on the first bottom material and rebuilds their textures
    /// at once. Every other bottom material copies the first one's _MainTex, which works because
    /// index 0 is handled first in the loop.
    /// </summary>
    void UpdateMat(Material topMat, Material[] bottomMat, float fabricNumber)
    {
        for (int i = 0; i < bottomMat.Length; i++)
        {
            if (i == 0)
            {
                var proMatBottom = bottomMat[0] as ProceduralMaterial;
                proMatBottom.SetProceduralFloat("Input_Selection", fabricNumber);
                proMatBottom.RebuildTexturesImmediately();
            }
            else
            {
                bottomMat[i].SetTexture("_MainTex", bottomMat[0].GetTexture("_MainTex"));
            }
        }

        var proMatTop = topMat as ProceduralMaterial;
        proMatTop.SetProceduralFloat("Input_Selection", fabricNumber);
        proMatTop.RebuildTexturesImmediately();

        m_CharacterManager.MainCharacter.Dress.AddDressEffect(DressCategory.Bottom);
        m_CharacterManager.MainCharacter.Dress.AddDressEffect(DressCategory.Top);
        CCSound.Play(GameAudioType.Character_Change_Dress);
    }

    bool InDressHistory(CCDressItemData _data)
    {
        return m_DressHistory.Contains(_data);
    }

    /// <summary>
    /// Adds the dress scene's released star count to the progress bar the first time an item is
    /// worn in this view.
    /// </summary>
    void PlayStar(CCDressItemData _ItemData)
    {
        if (!InDressHistory(_ItemData))
        {
            int numstars = Zenmenia.GameData.Instance.GetSceneStar(GameSceneID.Dress, SceneStarState.Released);
            GameSignal.Instance.ProcessBarAdd(numstars);
            m_DressHistory.Add(_ItemData);
        }
    }

    /// <summary>
    /// Highlights plain item buttons whose data equals _data and clears those IsDiffType reports
    /// for it.
    /// </summary>
    void Setselected(CCDressItemData _data)
    {
        foreach (var btn in m_ButtonList)
        {
            if (btn.ItemData == _data)
            {
                btn.SetSelected();
            }
            if (btn.ItemData.IsDiffType(_data))
            {
                btn.SetUnSelected();
            }
        }
    }

    /// <summary>
    /// Same as Setselected, but over the corsage buttons.
    /// </summary>
    void Setselect(CCDressItemData _data)
    {
        foreach (var btn in m_CorsageList)
        {
            if (btn.ItemData == _data)
            {
                btn.SetSelected();
            }
            if (btn.ItemData.IsDiffType(_data))
            {
                btn.SetUnSelected();
            }
        }
    }

    /// <summary>
    /// Walks every worn item, folds accessory categories into Acessory, and re-highlights those in
    /// the shown category.
    /// </summary>
    void CheckSetselected()
    {
        List<CCDressItemData> list = m_CharacterManager.MainCharacter.Dress.GetDressData();
        foreach (CCDressItemData data in list)
        {
            DressCategory category = data.category;
            if (DressCategoryTypeExtensions.IsAcessory(category))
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
    /// Highlights the corsage buttons for whatever is worn in the shown category.
    /// </summary>
    void CheckSetselect()
    {
        CCDressItemData data = m_CharacterManager.MainCharacter.Dress.GetDressItem(m_DressCategory);
        Setselect(data);
    }

    /// <summary>
    /// Rebuilds the plain list from GetSortList, sending Corsage to LoadCorsageList instead. When
    /// the category has no lock, buttons get no lock state and index stays 0.
    /// </summary>
    void LoadItemList()
    {
        if (m_DressCategory == DressCategory.Corsage)
        {
            LoadCorsageList();
            return;
        }
        m_ButtonList.Clear();


        bool enableLockAndRatio = m_DressCategory.GetLockEnable();

        List<CCDressItemData> sortedList = GetSortList(m_DressCategory);

        int index = 0;
        foreach (CCDressItemData data in sortedList)
        {
            var button = CreateItemButton(data);
            m_ButtonList.Add(button);

            if (!enableLockAndRatio)
                continue;

            if (index != 0)
            {
                string lockKey = CCEnum.Get(m_CurSceneType) + "_" + m_DressCategory.ToString() + "_" + (index + 1);
                bool isSilver = ((index - 1) % 3) == 1;
                bool isGold = ((index - 1) % 3) == 2;
                if (isSilver)
                    button.SetLockState(false, lockKey);
                else if (isGold)
                    button.SetLockState(true, lockKey);
            }
            index++;
        }

        curScroll.InitSize();
        curScroll.SetGridEnable(true);

        CheckSetselected();
    }

    /// <summary>
    /// Lists corsage styles 1 to count, skipping 2 and 4, each in colours 1 to 4, with index
    /// style*100 plus the worn bottom's itemIndex, so a bottom must be worn. Example: count 5 and
    /// bottom 2 give 102, 302 and 502, four colours each, 12 buttons sharing one lock index.
    /// </summary>
    void LoadCorsageList()
    {
        m_CorsageList.Clear();
        int count = DressData.Instance.GetCount(m_CurSceneType, m_DressCategory);
        var curBottom = m_CharacterManager.MainCharacter.Dress.GetDressItem(DressCategory.Bottom);
        int index=0;
        for (int i = 1; i <= count; i++)
        {
            if(i == 2 || i == 4)
                continue;
            int realIndex = i * 100 + curBottom.itemIndex;
            for (int j = 1; j < 5; j++)
            {
                var data = new CCDressItemData(m_CurSceneType, m_DressCategory, realIndex,j);
                var button = CreateCorsageButton(data);
                m_CorsageList.Add(button);
                if (index != 0)
                {
                    string lockKey = CCEnum.Get(m_CurSceneType) + "_" + m_DressCategory.ToString() + "_" + (index + 1);
                    bool isSilver = ((index - 1) % 3) == 1;
                    bool isGold = ((index - 1) % 3) == 2;
                    if (isSilver)
                        button.SetLockState(false, lockKey);
                    else if (isGold)
                        button.SetLockState(true, lockKey);
                }
                index++;
            }

        }
        curScroll.InitSize();
        curScroll.SetGridEnable(true);

        CheckSetselect();
    }

    /// <summary>
    /// True only in the Leisure_B, Summer and Nightclub dress scenes.
    /// </summary>
    bool GetEnableLock()
    {
        if (Zenmenia.GameData.Instance.CurSceneID == GameSceneID.Dress_Leisure_B
                || Zenmenia.GameData.Instance.CurSceneID == GameSceneID.Dress_Summer
                || Zenmenia.GameData.Instance.CurSceneID == GameSceneID.Dress_Nightclub)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Fills dressDataDict with one entry per item of the category, keyed by its colour-1 data and
    /// holding a one-element list, since the inner loop runs only for j = 1. Add throws if a key is
    /// already present.
    /// </summary>
    void InitCategory(ref Dictionary<CCDressItemData, List<CCDressItemData>> dressDataDict, DressCategory category)
    {
        int count = DressData.Instance.GetCount(m_CurSceneType, category);

        for (int i = 1; i <= count; i++)
        {
            var list = new List<CCDressItemData>();
            for (int j = 1; j < 2; j++)
            {
                CCDressItemData data = new CCDressItemData(m_CurSceneType, category, i, j);
                list.Add(data);
            }

            CCDressItemData key = new CCDressItemData(m_CurSceneType, category, i, 1);
            dressDataDict.Add(key, list);
        }
    }

    #region Step 

    GownDesignStepType curStep;
    bool topFin;
    bool skirtFin;
    bool sleevesFin;
    bool fabricFin;
    bool decoFin;
    bool tiaraFin;
    private void stepChangeUI(GownDesignStepType stepType)
    {
        // curStep is set first because UpdateList reads it to pick the scroll and to choose
        // between the fabric grid and the item list.
        curStep = stepType;
        
        switch (stepType)
        {
            case GownDesignStepType.Shape:
                // Returns to the last picked shape category and clears hasDressed so the next
                // fabric click redresses the new shape.
                SetCategory(lastSelectedCategory);
                hasDressed = false;
                break;
            case GownDesignStepType.Fabric:
                // Reloads without changing m_DressCategory; curStep makes UpdateList build the
                // fabric grid. If the corsage step was done, the corsage is rebuilt to match the
                // current bottom.
                StartCoroutine(UpdateList());
                if(GownDesignData.Instance.finishStepList.Contains(GownDesignStepType.Corsage))
                    ReloadCorsage();
                break;
            case GownDesignStepType.Belts:
                SetCategory(DressCategory.Belt);
                break;
            case GownDesignStepType.Corsage:
                SetCategory(DressCategory.Corsage);
                break;
            default:
                break;
        }
    }

    private void RandomAnim()
    {
        // Random.Range with ints excludes the max, so this draws 1 to 5; only 1 to 3 pick a pose,
        // and 4 or 5 leave curAnimData as it was.
        int random = UnityEngine.Random.Range(1, 6);
        switch (random)
        {
            case 1:
                curAnimData = Zenmenia.GameData.Instance.CA_GownDesign_Pose3;
                break;
            case 2:
                curAnimData = Zenmenia.GameData.Instance.CA_GownDesign_Pose4;
                break;
            case 3:
                curAnimData = Zenmenia.GameData.Instance.CA_GownDesign_Bumanyi;
                break;
        }
    }

    List<GownDesignCategoryButton> m_CategoryBtnList = new List<GownDesignCategoryButton>();
    private CCAnimationData curAnimData;

    #endregion

    bool hasDressed=false;
    Dictionary<DressCategory,int> colorDic = new Dictionary<DressCategory, int>();

    void InitColorDic()
    {
        // Add throws on a repeated key, so this must run only once, as it does from Start.
        colorDic.Add(DressCategory.Bottom, 1);
        colorDic.Add(DressCategory.Top, 1);
        colorDic.Add(DressCategory.Sleeve, 1);
        colorDic.Add(DressCategory.Belt, 4);
    }

    /// <summary>
    /// Returns every item and colour variant of the category. With one colour the variants are
    /// listed item by item. Otherwise the result has colorCount rounds, each listing every item
    /// once with colour slot dic2[j][i]; since each dic2[j] is a permutation, each item shows each
    /// colour exactly once. Example: 2 items and 3 colours give 6 entries in 3 rounds of 2.
    /// </summary>
    private List<CCDressItemData> GetSortList(DressCategory category)
    {
        var categoryColorDict = new Dictionary<CCDressItemData, List<CCDressItemData>>();

        var colorCount = DressCategoryTypeExtensions.GetColorCount(m_CurSceneType, category);

        int count = DressData.Instance.GetCount(m_CurSceneType, category);

        for (int i = 1; i <= count; i++)
        {
            List<CCDressItemData> list = new List<CCDressItemData>();
            for (int j = 1; j <= colorCount; j++)
            {
                CCDressItemData data = new CCDressItemData(m_CurSceneType, category, i, j);
                list.Add(data);
            }

            CCDressItemData key = new CCDressItemData(m_CurSceneType, category, i, 1);
            categoryColorDict.Add(key, list);
        }

        List<CCDressItemData> sortedList = new List<CCDressItemData>();
        if (colorCount == 1)
        {
            foreach (var list in categoryColorDict)
            {
                foreach (var data in list.Value)
                {
                    sortedList.Add(data);
                }
            }
            return sortedList;
        }

        List<CCDressItemData> categoryList = new List<CCDressItemData>();

        foreach (var pair in categoryColorDict)
        {
            categoryList.Add(pair.Key);
        }

        // A fixed seed makes the shuffle come out the same on every load; dic1 draws from rd
        // first, so it shifts the values dic2 receives.
        System.Random rd = new System.Random(845145);

        int listSize = categoryList.Count;
        var dic1 = GetRandomDict(colorCount, listSize, rd);
        var dic2 = GetRandomDict(listSize, colorCount, rd);
        for (int i = 0; i < colorCount; i++)
        {
            for (int j = 0; j < listSize; j++)
            {
                int index1 = dic1[i][j];
                var itemKey = categoryList[j];
                int colorSlot = dic2[j][i];

                sortedList.Add(categoryColorDict[itemKey][colorSlot]);
            }
        }

        return sortedList;
    }

    /// <summary>
    /// Maps keys 0 to size-1 to separate shuffles of 0 to listsize-1, all drawn from rd in key
    /// order.
    /// </summary>
    Dictionary<int, List<int>> GetRandomDict(int size, int listsize, System.Random rd)
    {
        Dictionary<int, List<int>> randomDict = new Dictionary<int, List<int>>();

        for (int i = 0; i < size; i++)
        {
            randomDict.Add(i, GetRandonList(listsize, rd));
        }
        return randomDict;
    }

    /// <summary>
    /// Fisher–Yates shuffle of 0 to size-1: each position i swaps with a random one from i to
    /// size-1, as Next excludes its upper bound. Example size 3: the first step may swap 0 with 0,
    /// 1 or 2.
    /// </summary>
    List<int> GetRandonList(int size, System.Random rd)
    {
        List<int> randomList = new List<int>();

        for (int i = 0; i < size; i++)
        {
            randomList.Add(i);
        }

        for (int i = 0; i < size; i++)
        {
            int swapIndex = rd.Next(i, size);

            int temp = randomList[i];
            randomList[i] = randomList[swapIndex];
            randomList[swapIndex] = temp;
        }

        return randomList;
    }
}
