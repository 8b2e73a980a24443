/*
 * Builds the face morph scene and its item button prefab. The scene makes one
 * FaceMorphCategoryButton for each value of FaceMorphType, stacked on the left, each with its four
 * state images passed by field name. The item list is a ScrollRect whose content grid goes,
 * together with the list, to the GameFaceMorphScene on the scene object. Each item button gets its
 * own background, icon and select images.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    // The face morph scene: the five category buttons, the item list and back; the bride is the main
    // character that goes from scene to scene.
    public static class FaceMorphScene
    {
        [Scene("FaceMorph")]
        static void FaceMorph()
        {
            GameObject canvas;
            Camera ui = Build.UICamera(out canvas).GetComponent<Camera>();
            Build.MainCamera(new Vector3(0, 1, -8), true);
            GameObject scene = Build.Go("FaceMorph", (Transform)null, typeof(GameFaceMorphScene));
            GameObject root = Build.Canvas("FaceMorphUI", scene, ui);
            Build.Button<CCButton>("Btn_Back", root, GameButtonID.Scene_Back, -610, 320);
            // The number and order of category buttons follow the enum's values. y = 200 - i * 110
            // gives 200, 90, -20, -130 and -240 for five values.
            FaceMorphType[] types = (FaceMorphType[])System.Enum.GetValues(typeof(FaceMorphType));
            for (int i = 0; i < types.Length; i++)
            {
                FaceMorphCategoryButton b = Build.Ui<FaceMorphCategoryButton>("Category_" + types[i].Get(), root, -610, 200 - i * 110, 100, 100);
                b.category = types[i];
                Build.Set(b, "button", b.GetComponent<Image>());
                // Each field name with its m_ prefix removed becomes the child's name, so
                // m_BgSelect builds a child named BgSelect.
                foreach (string part in new[] { "m_BgSelect", "m_BgUnselect", "m_IconSelect", "m_IconUnselect" })
                    Build.Set(b, part, Build.Ui(part.Substring(2), b.gameObject).GetComponent<Image>());
            }
            ScrollRect list = Build.Ui<ScrollRect>("ItemList", root, -420, 0, 240, 380);
            GameObject content = Build.Ui("Content", list.gameObject, 0, 0, 240, 380);
            GridLayoutGroup grid = content.AddComponent<GridLayoutGroup>();
            // Two 110-wide cells with 10 of spacing take 230 of the 240 width, so two fit in each
            // row.
            grid.cellSize = new Vector2(110, 110);
            grid.spacing = new Vector2(10, 10);
            // The content is the same 240x380 as the list, so it fills the list's area.
            list.content = (RectTransform)content.transform;
            GameFaceMorphScene manager = scene.GetComponent<GameFaceMorphScene>();
            Build.Set(manager, "m_ItemScrollRect", list);
            Build.Set(manager, "m_ItemContents", list.content);
        }

        [Prefab("FaceMorphItemButton")]
        static GameObject Item(string name)
        {
            GameObject root = Build.Prefab(name, true);
            root.AddComponent<Image>();
            Image icon = Build.Ui("Icon", root).GetComponent<Image>();
            GameObject select = Build.Ui("Select", root);
            FaceMorphItemButton b = root.AddComponent<FaceMorphItemButton>();
            Build.Set(b, "m_button", root.GetComponent<Image>());
            Build.Set(b, "m_icon", icon);
            Build.Set(b, "m_select", select.GetComponent<Image>());
            return root;
        }
    }
}
