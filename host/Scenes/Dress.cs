/*
 * Builds the bride and groom dress-up scenes and the prefabs their lists load. Both scenes go
 * through Scene. It makes a main camera at a fixed close-up point, a canvas with a category list,
 * an item list that carries a box collider, and Next and Back. A DressSceneManager then gets the
 * scene type, the Next button and that collider, and only the bride's type adds the colour bar.
 * The prefab methods build item and category buttons, lock overlays, the gown-design link button,
 * list icons and item models, and pick components from the name they are called with.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    // The bride and groom dress-up scenes, their list buttons, lock overlays and the item models.
    public static class DressScene
    {
        [Scene("Dress_Bride")]
        static void Bride()
        {
            Scene(DressType.Bridge);
        }

        [Scene("Dress_Groom")]
        static void Groom()
        {
            Scene(DressType.Bridgeroom);
        }

        // Category tabs on the left, the item list on the right, the colour bar (bride only: its
        // swatches dress the main character) beside the list, Next and Back.
        static void Scene(DressType type)
        {
            GameObject canvas;
            Camera ui = Build.UICamera(out canvas).GetComponent<Camera>();
            Build.MainCamera(new Vector3(0.241f, 1.497f, 0.67f));
            GameObject scene = Build.Go("DressScene", (Transform)null);
            GameObject uiRoot = Build.Canvas("DressUI", scene, ui);
            DressUIControl control = Build.Go("UIControl", uiRoot).AddComponent<DressUIControl>();
            Build.Set(control, "m_CategoryScroll", Scroll("CategoryScroll", uiRoot, -610, 130, 100));
            CCScrollControl items = Scroll("ItemScroll", uiRoot, 560, 174, 150);
            Build.Set(control, "m_ItemScroll", items);
            // In the list's own units the collider spans x -330 to 90 (centre -120, width 420).
            // That covers the whole 174-wide list (-87 to 87) plus 243 units to its left, at a
            // depth of 10.
            BoxCollider uiCollider = items.gameObject.AddComponent<BoxCollider>();
            uiCollider.size = new Vector3(420, 768, 10);
            uiCollider.center = new Vector3(-120, 0, 0);
            if (type == DressType.Bridge)
                ColorBar(uiRoot);
            GameObject next = Build.Button<CCButton>("Btn_Next", uiRoot, GameButtonID.Scene_Next, 600, -330).gameObject;
            Build.Button<CCButton>("Btn_Back", uiRoot, GameButtonID.Scene_Back, -470, 330);
            DressSceneManager manager = scene.AddComponent<DressSceneManager>();
            Build.Set(manager, "m_SceneType", type);
            Build.Set(manager, "m_NextSceneButton", next);
            Build.Set(manager, "m_UICollider", uiCollider);
        }

        // A vertical list of one column: the ScrollRect's viewport holds the grid at its top.
        static CCScrollControl Scroll(string name, GameObject parent, float x, float width, float cell)
        {
            // The list is a 768-high strip, the full canvas height used here, and RectMask2D clips
            // the grid to it.
            GameObject go = Build.Ui(name, parent, x, 0, width, 768, typeof(ScrollRect), typeof(RectMask2D));
            GameObject grid = new GameObject("Grid", typeof(RectTransform));
            grid.transform.SetParent(go.transform, false);
            RectTransform rt = (RectTransform)grid.transform;
            // With the anchors and pivot at the top centre, the grid's top edge sits on the
            // strip's top, and its cells fill downward.
            rt.anchorMin = rt.anchorMax = rt.pivot = new Vector2(0.5f, 1);
            rt.sizeDelta = new Vector2(width, 768);
            GridLayoutGroup layout = grid.AddComponent<GridLayoutGroup>();
            // Cells are as wide as the list, in one column. The category list uses cells 130 wide
            // and 100 high, and the item list uses cells 174 wide and 150 high.
            layout.cellSize = new Vector2(width, cell);
            layout.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
            layout.constraintCount = 1;
            ScrollRect scroll = go.GetComponent<ScrollRect>();
            scroll.content = rt;
            scroll.viewport = (RectTransform)go.transform;
            // The list scrolls vertically only.
            scroll.horizontal = false;
            return go.AddComponent<CCScrollControl>();
        }

        static void ColorBar(GameObject parent)
        {
            // The bar sits inside ColorBarRoot at x 380; both are 80x500.
            GameObject bar = Build.Ui("ColorBar", Build.Ui("ColorBarRoot", parent, 380, 0, 80, 500), 0, 0, 80, 500);
            // The blocker is created before the swatches, so they draw over it. It starts hidden
            // and goes to DressColorControl as m_Collider.
            GameObject blocker = Build.Ui("ColorBlocker", bar, 0, 0, 80, 500);
            blocker.SetActive(false);
            for (int i = 1; i <= 5; i++)
            {
                // y = 240 - i * 80 places the five 70x70 swatches at 160, 80, 0, -80 and -160,
                // centred in the 500-high bar. colorIndex runs from 1 to 5.
                DressColorButton b = Build.Ui<DressColorButton>("Color" + i, bar, 0, 240 - i * 80, 70, 70);
                Build.Set(b, "colorIndex", i);
                Build.Set(b, "m_Selected", Mark(b.gameObject));
            }
            Build.Set(bar.AddComponent<DressColorControl>(), "m_Collider", blocker);
        }

        static GameObject Mark(GameObject parent)
        {
            // The mark starts hidden and takes no touches; the item buttons use it as m_Selected.
            GameObject mark = Build.Ui("Selected", parent);
            mark.GetComponent<Image>().raycastTarget = false;
            mark.SetActive(false);
            return mark;
        }

        [Prefab("dress_item")]
        [Prefab("dress_playeritem")]
        static GameObject ItemButton(string name)
        {
            GameObject root = Build.Prefab(name, true);
            root.AddComponent<Image>();
            GameObject mark = Mark(root);
            GameObject icon = Build.Ui("Icon", root);
            icon.GetComponent<Image>().raycastTarget = false;
            // Only the two attribute names reach this method, and any name other than dress_item
            // gets DressPlayerItemButton. Both are stored as a CCScrollDragButton, so both types
            // must derive from it.
            CCScrollDragButton button = name == "dress_item" ? root.AddComponent<DressItemButton>() : root.AddComponent<DressPlayerItemButton>();
            if (name == "dress_item")
                icon.SetActive(false);
            Build.Set(button, "m_Selected", mark);
            Build.Set(button, "m_icon", icon.GetComponent<Image>());
            return root;
        }

        [Prefab("dress_category")]
        static GameObject CategoryButton(string name)
        {
            GameObject root = Build.Prefab(name, true);
            root.AddComponent<Image>();
            GameObject icon = Build.Ui("Icon", root);
            icon.GetComponent<Image>().raycastTarget = false;
            DressCategoryButton button = root.AddComponent<DressCategoryButton>();
            Build.Set(button, "m_icon", icon.GetComponent<Image>());
            // Both background sprites are loaded by name when the prefab is built, one for the
            // selected look and one for the unselected.
            Build.Set(button, "m_Selected", Resources.Load<Sprite>("dressup_category_bg_selected"));
            Build.Set(button, "m_UnSelected", Resources.Load<Sprite>("dressup_category_bg"));
            return root;
        }

        // The lock overlay: shown (the root itself) while the item is locked.
        [Prefab("dress_button_state")]
        [Prefab("dress_button_state_nomat")]
        [Prefab("ItemButtonState")]
        static GameObject ButtonState(string name)
        {
            GameObject root = Build.Prefab(name, true);
            // The overlay's own image takes no touches.
            root.AddComponent<Image>().raycastTarget = false;
            // ItemButtonState gets ButtonStateControl, and the two dress_button_state names share
            // DressButtonState.
            if (name == "ItemButtonState")
                root.AddComponent<ButtonStateControl>();
            else
                root.AddComponent<DressButtonState>();
            return root;
        }

        [Prefab("dress_gotodesignbutton")]
        static GameObject GoToDesign(string name)
        {
            GameObject root = Build.Prefab(name, true);
            root.AddComponent<Image>();
            Build.Set(root.AddComponent<DressChangeSceneButton>(), "sceneID", GameSceneID.GownDesign);
            return root;
        }

        [Prefab("character_rotate_arrow")]
        static GameObject RotateArrow(string name)
        {
            // The rotate arrow is an empty prefab built with the default options.
            return Build.Prefab(name);
        }

        // A list icon, named after its path's last part.
        [Prefab("UI/bridge/*")]
        [Prefab("UI/bridegroom/*")]
        [Prefab("UI/gowndesign/*")]
        static GameObject Icon(string name)
        {
            // The wildcards match every path under these folders. Only names containing /DUICON_
            // produce an icon; every other match gets null.
            if (!name.Contains("/DUICON_"))
                return null;
            GameObject root = Build.Prefab(name, true);
            root.AddComponent<Image>().raycastTarget = false;
            return root;
        }

        // An item model: a skinned mesh with one material (the bottom of a gown two), procedural for
        // the designed gown's top and bottom; a bouquet carries its sparkle.
        [Prefab("bridge/*")]
        [Prefab("bridegroom/*")]
        [Prefab("gowndesign/top/*")]
        [Prefab("gowndesign/bottom/*")]
        static GameObject Item(string name)
        {
            // Paths with a /Textures/ folder match the wildcards too, and they get null instead of
            // a model.
            if (name.Contains("/Textures/"))
                return null;
            GameObject root = Build.Prefab(name);
            SkinnedMeshRenderer mesh = Build.Go("mesh", root, typeof(SkinnedMeshRenderer)).GetComponent<SkinnedMeshRenderer>();
            bool design = name.StartsWith("gowndesign/");
            // A path under gowndesign/bottom/ gives two material slots. For example,
            // gowndesign/bottom/x gets 2 and gowndesign/top/x gets 1.
            int count = name.StartsWith("gowndesign/bottom/") ? 2 : 1;
            Material[] materials = new Material[count];
            for (int i = 0; i < count; i++)
                materials[i] = design ? new ProceduralMaterial() : new Material();
            mesh.sharedMaterials = materials;
            // Only paths under bridge/bouquets/ get the sparkle child.
            if (name.StartsWith("bridge/bouquets/"))
                Build.Go("sparkle", root, typeof(ParticleSystem));
            return root;
        }
    }
}
