/*
 * Drives the venue-decoration screen. A category click rebuilds the item grid for that category.
 * An item click either places the item's ornament under the tagged scene parent for that category
 * or plays its music. Turning an item off clears the ornament or goes back to the ceremony music.
 * mSelectItem records the selected item index per category, and AddItems reads it so a rebuilt
 * grid shows the current choice as selected. When the screen opens, the camera and panel slide in;
 * the next-screen button slides them back out before the base class continues.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class VenueScreenControl : WeddingScreenBaseControl {

    public static string ControlPrefabs = "Canvas_Venue";

    /// <summary>
    /// Maps each category to its currently selected 1-based item index. Music starts with index 4
    /// as selected. A category with no entry shows no selected button.
    /// </summary>
    private Dictionary<VenueCategory, int> mSelectItem;

    [Inject]
    public VenueCategoryClickSignal OnVenueCategoryClick { get; set; }
    [Inject]
    public VenueItemClickSignal OnVenueItemClick { get; set; }

    [SerializeField]
    private RectTransform m_ItemContent;
    [SerializeField]
    private GameObject m_NextScreen;
    [SerializeField]
    private WeddingNextScreenButton m_ScreenButton;

    private GridLayoutGroup mGridlayoutGroup;
    private float mItemHeight;

    private Transform ArchesParent;
    private Transform AislePetalsParent;
    private Transform AisleDecorsParent;

    /// <summary>
    /// The camera is placed at this local position and angle every time the screen initialises.
    /// </summary>
    private Vector3 m_DoorLocalPosition = new Vector3(-0.07687812f, 1.325991f, 18.3962f);
    private Vector3 m_DoorLocalAngle = new Vector3(-1f, 180f, 0);

    private Vector3 m_RoadLocalPosition = new Vector3(7.93f, 4.2f, 13.81f);
    private Vector3 m_RoadLocalAngle = new Vector3(17.36388f, -130.6215f, -4.4727f);

    private Vector3 m_ColumnLocalPosition = new Vector3(9.645f, 5.14f,11.789f);
    private Vector3 m_ColumnLocalAngle = new Vector3(21.60626f, -117.4157f, 1.015322f);

    /// <summary>
    /// Records each category the user has clicked an item in at least once. It is created on the
    /// first item click.
    /// </summary>
    private List<VenueCategory> mFinishedVenueCategory;

    /// <summary>
    /// The panel slides to this local X when the screen is left. mAnimTime is the shared duration
    /// of the camera and panel tweens.
    /// </summary>
    private float mAnimEndPos = 470f;
    private float mAnimTime = 0.5f;

    public CCCharacterControl flowerGirlCtrl { get; set; }

    protected override void AddListeners() {
        m_ScreenButton.playAnim = false;
        m_ScreenButton.playEffect = false;

        base.AddListeners();

        OnVenueCategoryClick.AddListener(OnCategoryClick);
        OnVenueItemClick.AddListener(OnItemClick);

        // Built here so it exists before any category or item click reads it.
        mSelectItem = new Dictionary<VenueCategory, int>();
        mSelectItem.Add(VenueCategory.d_Musics, 4);
    }

    protected override void RemoveListeners() {
        OnVenueCategoryClick.RemoveListener(OnCategoryClick);
        OnVenueItemClick.RemoveListener(OnItemClick);

        base.RemoveListeners();
    }

    protected override void InitControl() {
        m_NextScreen.SetActive(true);
        InitVenueScreen();
        base.InitControl();
    }

    private void InitVenueScreen() {
        mGridlayoutGroup = m_ItemContent.GetComponent<GridLayoutGroup>();

        ArchesParent = GameObject.FindWithTag("wedding_venue_arches").transform;
        AislePetalsParent = GameObject.FindWithTag("wedding_venue_aislepetals").transform;
        AisleDecorsParent = GameObject.FindWithTag("wedding_venue_aisledecors").transform;

        Camera.main.transform.localPosition = m_DoorLocalPosition;
        Camera.main.transform.localEulerAngles = m_DoorLocalAngle;

        // The camera viewport shift and the panel slide to X 0 use the same duration, so they move
        // together.
        CCAction.MoveCameraRectXByPixels(Camera.main, 300f, mAnimTime, true);
        CCAction.MoveLocalX(m_ScreenRoot, 0f, mAnimTime, LeanTweenType.linear);
    }

    protected override IEnumerator NextScreenButtonClick() {
        CCAction.MoveCameraRectXByPixels(Camera.main, 0f, mAnimTime, false);
        CCAction.MoveLocalX(m_ScreenRoot, mAnimEndPos, mAnimTime, LeanTweenType.linear);
        // Waits for both outgoing tweens to finish, then stops any camera action and hands over to
        // the base transition.
        yield return new WaitForSeconds(mAnimTime);

        CCAction.Stop(Camera.main.gameObject);

        yield return base.NextScreenButtonClick();
    }

    private void OnCategoryClick(VenueCategoryButton pButton) {
        AddItems(pButton.category);
        ChangeCameraAction(pButton.category);
    }

    private void AddItems(VenueCategory pCategory) {
        Vector2 cellSize;
        Vector2 cellSpacing;

        cellSize = mGridlayoutGroup.cellSize;
        cellSpacing = mGridlayoutGroup.spacing;

        // Music rows use a vertical spacing of 50 and all other categories use 80. With a cell
        // height of 100, mItemHeight is 150 or 180.
        switch (pCategory) {
            case VenueCategory.d_Musics:
                mGridlayoutGroup.spacing = new Vector2(cellSpacing.x, 50);
                break;
            default:
                mGridlayoutGroup.spacing = new Vector2(cellSpacing.x, 80);
                break;
        }

        mItemHeight = cellSize.y + mGridlayoutGroup.spacing.y;

        // The old buttons are collected before new ones are added, and they are destroyed at the
        // end. This leaves only the new category's items in the grid.
        VenueItemButton[] items = m_ItemContent.GetComponentsInChildren<VenueItemButton>();

        GameObject prefab = Resources.Load("VenueItemButton") as GameObject;
        GameObject itemObject;
        VenueItemButton button;
        int count = pCategory.Count();

        // The loop counts down and each new item is moved to the front. For a count of 3, the
        // final order is 1, 2, 3. Names are zero-padded to three digits, as in name_001.
        for (int i = count; i > 0; --i) {
            itemObject = Instantiate(prefab);
            itemObject.name = string.Format("{0}_{1:D3}", pCategory.GetName(), i);

            itemObject.transform.SetParent(m_ItemContent);
            itemObject.transform.localScale = Vector3.one;
            itemObject.transform.SetAsFirstSibling();
            button = itemObject.GetComponent<VenueItemButton>();

            // A button starts selected only when mSelectItem holds this category and its stored
            // index equals i.
            if (mSelectItem.ContainsKey(pCategory)) {
                if (mSelectItem[pCategory] == i) {
                    button.Init(new VenueItemButtonData(pCategory, i), true);
                } else
                    button.Init(new VenueItemButtonData(pCategory, i), false);
            } else
                button.Init(new VenueItemButtonData(pCategory, i), false);
        }

        // Example: the parent is 600 high and there are 5 rows of 180. That gives a content height
        // of 900 and yPos = 300 - 900 = -600. Music instead uses a fixed height of 768 at Y 0.
        // Other categories use the larger of the content height and 768.
        float contentHeight = count * mItemHeight;
        float yPos = ((RectTransform)m_ItemContent.transform.parent).GetComponent<RectTransform>().sizeDelta.y / 2 - contentHeight;

        if (pCategory == VenueCategory.d_Musics) {
            m_ItemContent.sizeDelta = Vector2.up * 768f;
            m_ItemContent.SetLocal_Y(0);
        } else {
            m_ItemContent.sizeDelta = Vector2.up * Mathf.Max(contentHeight, 768f);
            m_ItemContent.SetLocal_Y(yPos);
        }

        for (int i = 0; i < items.Length; ++i) {
            Destroy(items[i].gameObject);
        }

        prefab = null;
        // The prefab reference is cleared first so UnloadUnusedAssets can release it.
        Resources.UnloadUnusedAssets();
    }

    private void OnItemClick(VenueItemButton pButton) {
        // Every item click plays a pose on the flower girl, so flowerGirlCtrl must be set before
        // any click arrives.
        flowerGirlCtrl.Animation.PlayAnimation(((WeddingFlowerGirlAnimData)flowerGirlCtrl.Animation.SceneAnimData).GetPoseData());

        if (mFinishedVenueCategory == null)
            mFinishedVenueCategory = new List<VenueCategory>();

        // For the three scene categories, selecting replaces the ornament under that category's
        // parent and deselecting clears it. For music, deselecting goes back to the ceremony
        // background music.
        switch (pButton.itemData.category) {
            case VenueCategory.a_Arches:
                if (!mFinishedVenueCategory.Contains(VenueCategory.a_Arches))
                    mFinishedVenueCategory.Add(VenueCategory.a_Arches);
                if (pButton.select) {
                    AddOrnament(ArchesParent, pButton.itemData);
                } else {
                    CleanOrnament(ArchesParent, pButton.itemData);
                }
                break;
            case VenueCategory.b_AislePetals:
                if (!mFinishedVenueCategory.Contains(VenueCategory.b_AislePetals))
                    mFinishedVenueCategory.Add(VenueCategory.b_AislePetals);
                if (pButton.select) {
                    AddOrnament(AislePetalsParent, pButton.itemData);
                } else {
                    CleanOrnament(AislePetalsParent, pButton.itemData);
                }
                break;
            case VenueCategory.c_AisleDecors:
                if (!mFinishedVenueCategory.Contains(VenueCategory.c_AisleDecors))
                    mFinishedVenueCategory.Add(VenueCategory.c_AisleDecors);
				if (pButton.select) {
					AddOrnament(AisleDecorsParent, pButton.itemData);
				} else {
					CleanOrnament (AisleDecorsParent, pButton.itemData);
				}
                break;
            case VenueCategory.d_Musics:
                if (!mFinishedVenueCategory.Contains(VenueCategory.d_Musics))
                    mFinishedVenueCategory.Add(VenueCategory.d_Musics);
                if (pButton.select) {
                    PlayMusic(pButton.itemData);
                } else {
                    CCSound.PlayBgMusic(GameSceneID.WeddingCeremony);
                }
                break;
        }

        // Only the latest selected index is kept per category. Deselecting removes the entry,
        // including the preset music index 4, so a rebuilt grid then shows nothing selected.
        if (pButton.select) {
            if (mSelectItem.ContainsKey(pButton.itemData.category)) {
                mSelectItem[pButton.itemData.category] = pButton.itemData.index;
            } else {
                mSelectItem.Add(pButton.itemData.category, pButton.itemData.index);
            }
        } else {
            if (mSelectItem.ContainsKey(pButton.itemData.category)) {
                mSelectItem.Remove(pButton.itemData.category);
            }
        }

        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Clears the parent first, so each slot holds one ornament at a time. It then loads the model,
    /// effect and mask for this category and index. The mask's VenueMaskMove gets the model as
    /// target, so the model's renderers are raised while the mask moves.
    /// </summary>
    private void AddOrnament(Transform pParent, VenueItemButtonData pData) {
        if (pParent == null) {
            return;
        }
        pParent.RemoveAllChildren();

        CCSound.Play("4.03");
        string path = pData.category.ModelPerfabPath(pData.index);
        GameObject model = CCLoad.LoadGameObject(path, pParent, Vector3.zero);
        if (pData.category == VenueCategory.b_AislePetals) {
            MeshRenderer renderer = model.GetComponentInChildren<MeshRenderer>();
            // The first MeshRenderer in the petals model draws one queue step earlier than its
            // material's previous value.
            renderer.material.renderQueue--;
        }

        path = pData.category.EffectPerfabPath(pData.index);
        GameObject effect = CCLoad.LoadGameObject(path, pParent, false);

        path = pData.category.MaskPerfabPath(pData.index);
        GameObject mask = CCLoad.LoadGameObject(path, pParent, false);

        VenueMaskMove moveMask = mask.GetComponent<VenueMaskMove>();
        moveMask.target = model;
        moveMask.effect = effect;
    }

    private void CleanOrnament(Transform pParent, VenueItemButtonData pData) {
        if (pParent == null) {
            return;
        }

		pParent.RemoveAllChildren();
    }

    private void PlayMusic(VenueItemButtonData pData) {
        // Indexes 1 to 4 each start their own track. Any other index leaves the current music
        // playing.
        switch (pData.index) {
            case 1:
                CCSound.PlayBgMusic("wedding_du_01");
                break;
            case 2:
                CCSound.PlayBgMusic("wedding_du_02");
                break;
            case 3:
                CCSound.PlayBgMusic("wedding_du_03");
                break;
            case 4:
                CCSound.PlayBgMusic("wedding_du_04");
                break;
            default:
                break;
        }
    }

    private void ChangeCameraAction(VenueCategory pType) {
        // Any running action on the main camera is stopped on every category click.
        CCAction.Stop(Camera.main.gameObject);
        switch (pType) {
            case VenueCategory.a_Arches:
                break;
            case VenueCategory.b_AislePetals:
                break;
            case VenueCategory.c_AisleDecors:
                break;
            default:
                break;
        }
    }
}
