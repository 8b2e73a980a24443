/*
 * Builds the gown design scene and the list buttons it loads. A GownDesignSceneManage and a
 * GownDesignUIControl share the objects built here. The manager gets the ruler tool, the two panel
 * colliders, the final particle and the UI control; the control gets the measure board, ruler,
 * buttons, panels, step bar and seal. The ruler drag tool receives five targets with their end
 * points and near positions, the camera object and the manager, and the manager gets the tool
 * back, so each refers to the other. Next, Back, the step bar, the seal and the final particle
 * start hidden.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    // The gown design scene: the measuring board, the ruler with its five body targets, the shape
    // panel (category tabs and item list), the single list for fabric, corsage and belts, the step
    // bar, Next, Back and Home; and the list buttons it loads.
    public static class GownDesignScene
    {
        [Scene("GownDesign")]
        static void GownDesign()
        {
            GameObject canvas;
            Camera ui = Build.UICamera(out canvas).GetComponent<Camera>();
            Camera cam = Build.MainCamera(new Vector3(0.241f, 1.525f, 0.8f));
            GameObject scene = Build.Go("GownDesign", (Transform)null);
            GownDesignSceneManage manager = scene.AddComponent<GownDesignSceneManage>();
            GameObject root = Build.Canvas("GownDesignUI", scene, ui);
            // Right is a bare RectTransform at x 683, half the 1366 canvas width used in these
            // scenes. The panels and the board are then placed by offsets from it.
            GameObject right = Rect("Right", root, 683, 0);
            GownDesignUIControl control = Build.Go("UIControl", root).AddComponent<GownDesignUIControl>();
            GownDesignListUIControl list = Build.Go("ListControl", root).AddComponent<GownDesignListUIControl>();

            GameObject board = Build.Ui("MeasureBoard", right, 130, 0, 300, 500);
            GameObject[] groups = new GameObject[5];
            GameObject[] particles = new GameObject[4];
            // The measure rows sit at y 180, 90, 0, -90 and -180. Only the first four get a
            // particle, so particles holds four entries while groups holds five.
            for (int i = 0; i < 5; i++)
            {
                groups[i] = Rect("Measure" + (i + 1), board, 0, 180 - i * 90);
                Build.Label("Value", groups[i]);
                if (i < 4)
                    particles[i] = Build.Go("Particle" + (i + 1), groups[i], typeof(ParticleSystem));
            }

            GameObject targets = Rect("Targets", root, 0, 0);
            GameObject[] targetObj = new GameObject[5];
            Transform[] ends = new Transform[5];
            Vector3[] near = new Vector3[5];
            for (int i = 0; i < 5; i++)
            {
                // The targets sit at y 250, 140, 30, -80 and -190 with x 150. near keeps the same
                // y with x -150, so near, targetObj and ends stay aligned by index.
                near[i] = new Vector3(-150, 250 - i * 110, 0);
                targetObj[i] = Rect("Target" + (i + 1), targets, 150, near[i].y);
                // The BoxCollider is 200x200 with a depth of 10, on a bare RectTransform that has
                // no Image.
                targetObj[i].AddComponent<BoxCollider>().size = new Vector3(200, 200, 10);
                // Tip and Circle start fully transparent, and RulerImage starts hidden.
                Build.Ui("Tip", targetObj[i]).GetComponent<Image>().color = new Color(1, 1, 1, 0);
                Build.Ui("Circle", targetObj[i], 0, 0, 40, 40).GetComponent<Image>().color = new Color(1, 1, 1, 0);
                Build.Ui("RulerImage", targetObj[i]).SetActive(false);
                // Each end point sits 150 to the right of its target. For example, the target at x
                // 150 has its end at x 300 in Targets' space.
                ends[i] = Rect("End" + (i + 1), targetObj[i], 150, 0).transform;
                // This runs after the children are built. Passing true includes the hidden
                // RulerImage, so every image under a target stops taking touches, and only the
                // target's BoxCollider is left to be hit.
                foreach (Image image in targetObj[i].GetComponentsInChildren<Image>(true))
                    image.raycastTarget = false;
            }

            // The ruler starts near the bottom right at (617, -334.69). AnimRuler, which gets the
            // same 300x80 size, sits at (412, -335).
            GownDesignToolDrag ruler = Build.Ui<GownDesignToolDrag>("Ruler", root, 617, -334.69f, 300, 80);
            ruler.mHand = NoTouch(Build.Ui("Hand", ruler.gameObject, 5.7f, -40, 60, 60));
            ruler.mCamera = cam.gameObject;
            ruler.tipObj = NoTouch(Build.Ui("RulerHint", ruler.gameObject, 0, 0, 60, 60));
            ruler.targetObj = targetObj;
            ruler.targetEndObj = ends;
            ruler.nearTipPos = near;
            ruler.sceneManage = manager;
            // This line and sceneManage above point the tool and the manager at each other.
            manager.toolDrag = ruler;

            GameObject doublePanel = Build.Ui("DoublePanel", right, 130, 0, 400, 768);
            // Both panel colliders have a depth of 10 and go to the manager as m_UICollider1 and
            // m_UICollider2.
            doublePanel.AddComponent<BoxCollider>().size = new Vector3(400, 768, 10);
            GameObject tabs = Build.Ui("CategoryScroll", doublePanel, -130, 0, 120, 768);
            // The grid's pivot is at its top, and its anchors, as those of a new RectTransform,
            // are at the centre. At position 0 its top edge would sit at the tab strip's middle,
            // and moving it up 300 sets it 84 below the strip's top.
            Grid(tabs, new Vector2(120, 120), 1).GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 300);
            GameObject singlePanel = Build.Ui("SinglePanel", right, 130, 0, 180, 768);
            singlePanel.AddComponent<BoxCollider>().size = new Vector3(180, 768, 10);

            // GetChild(0) is the Grid added above, because Grid is the first child that tabs
            // receives.
            Build.Set(list, "m_CategoryScroll", tabs.transform.GetChild(0));
            // The item list is 260 wide with two columns of 130, and the embroidery list is 180
            // wide with two columns of 90. In both, the columns fill the list's width exactly.
            Build.Set(list, "m_ItemScroll", Scroll("ItemScroll", doublePanel, 70, 260, new Vector2(130, 120), 2));
            Build.Set(list, "m_EmbroideryScroll", Scroll("EmbroideryScroll", singlePanel, 0, 180, new Vector2(90, 90), 2));

            GameObject buttons = Rect("Buttons", root, 150, -230);
            // Buttons sits at (150, -230). Next at local (-70, -70) lands at (80, -300), and Back
            // at (70, -70) lands at (220, -300).
            SceneNextButton next = Build.Button<SceneNextButton>("Btn_Next", buttons, GameButtonID.Scene_Next, -70, -70);
            Build.Set(next, "m_NextIcon", NoTouch(Build.Ui("NextIcon", next.gameObject)));
            Build.Set(next, "m_CompleteIcon", NoTouch(Build.Ui("CompleteIcon", next.gameObject)));
            next.gameObject.SetActive(false);
            // Back carries Scene_Previous, while the Home button below carries Scene_Back.
            GameObject back = Build.Button<CCButton>("Btn_Back", buttons, GameButtonID.Scene_Previous, 70, -70).gameObject;
            back.SetActive(false);
            GameObject home = Build.Button<CCButton>("Btn_Home", root, GameButtonID.Scene_Back, -610, 320).gameObject;

            SceneStepControl steps = Build.Ui<SceneStepControl>("StepBar", root, 0, 340, 500, 60);
            GameObject[] marks = new GameObject[5];
            for (int i = 0; i < 5; i++)
                marks[i] = NoTouch(Build.Ui("Step" + (i + 1), steps.gameObject, -200 + i * 100, 0, 60, 60));
            Build.Set(steps, "m_StepMarks", marks);
            steps.gameObject.SetActive(false);

            GameObject seal = NoTouch(Build.Ui("Seal", board, 0, -230, 120, 120));
            seal.SetActive(false);
            GameObject finalPar = Build.Go("FinalParticle", scene, typeof(ParticleSystem));
            finalPar.SetActive(false);

            Build.Set(control, "mMeasureBgObject", board);
            Build.Set(control, "mMeasureGroup", groups);
            Build.Set(control, "mParticles", particles);
            Build.Set(control, "mRuler", ruler.gameObject);
            Build.Set(control, "AnimRuler", NoTouch(Build.Ui("AnimRuler", root, 412, -335, 300, 80)));
            Build.Set(control, "nextButton", next.gameObject);
            Build.Set(control, "backButton", back);
            Build.Set(control, "homeButton", home);
            Build.Set(control, "doublePanel", doublePanel);
            Build.Set(control, "singlePanel", singlePanel);
            Build.Set(control, "sceneManage", manager);
            Build.Set(control, "stepControl", steps);
            Build.Set(control, "seal", seal);
            Build.Set(manager, "m_UICollider1", doublePanel.GetComponent<Collider>());
            Build.Set(manager, "m_UICollider2", singlePanel.GetComponent<Collider>());
            Build.Set(manager, "finalPar", finalPar);
            Build.Set(manager, "m_UIControl", control);
        }

        static GameObject Rect(string name, GameObject parent, float x, float y)
        {
            // This builds a bare RectTransform object without an Image, so NoTouch is never
            // applied to these.
            GameObject go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent.transform, false);
            ((RectTransform)go.transform).anchoredPosition = new Vector2(x, y);
            return go;
        }

        static GameObject NoTouch(GameObject go)
        {
            // It is only called on objects made by Build.Ui, which carry an Image.
            go.GetComponent<Image>().raycastTarget = false;
            return go;
        }

        // A grid of the given columns, pivot at its top.
        static GameObject Grid(GameObject parent, Vector2 cell, int columns)
        {
            GameObject grid = Rect("Grid", parent, 0, 0);
            RectTransform rt = (RectTransform)grid.transform;
            rt.pivot = new Vector2(0.5f, 1);
            // The width is the cell width times the columns, so the column count fills the width.
            // The height is fixed at 768.
            rt.sizeDelta = new Vector2(cell.x * columns, 768);
            GridLayoutGroup layout = grid.AddComponent<GridLayoutGroup>();
            layout.cellSize = cell;
            layout.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
            layout.constraintCount = columns;
            return grid;
        }

        // A vertical list: the grid is the ScrollRect's content.
        static CCScrollControl Scroll(string name, GameObject parent, float x, float width, Vector2 cell, int columns)
        {
            GameObject go = Build.Ui(name, parent, x, 0, width, 768, typeof(ScrollRect), typeof(RectMask2D));
            ScrollRect scroll = go.GetComponent<ScrollRect>();
            scroll.content = (RectTransform)Grid(go, cell, columns).transform;
            scroll.viewport = (RectTransform)go.transform;
            scroll.horizontal = false;
            return go.AddComponent<CCScrollControl>();
        }

        [Prefab("gowndesign_item")]
        [Prefab("gowndesign_corsage")]
        [Prefab("gowndesign_fabric")]
        static GameObject ListButton(string name)
        {
            GameObject root = Build.Prefab(name, true);
            root.AddComponent<Image>();
            GameObject mark = NoTouch(Build.Ui("Selected", root));
            mark.SetActive(false);
            Component button;
            // Only the three attribute names reach here, and anything that is not item or corsage
            // gets the fabric button.
            if (name == "gowndesign_item")
                button = root.AddComponent<GownDesignItemButton>();
            else if (name == "gowndesign_corsage")
                button = root.AddComponent<GownDesignCorsageButton>();
            else
            {
                button = root.AddComponent<GownDesignFabricButton>();
                // Only the fabric button gets an Icon. It is created after the mark, so it draws
                // over it.
                Build.Set(button, "m_Icon", NoTouch(Build.Ui("Icon", root)).GetComponent<Image>());
            }
            Build.Set(button, "m_Selected", mark);
            return root;
        }

        [Prefab("gowndesign_category")]
        static GameObject CategoryButton(string name)
        {
            GameObject root = Build.Prefab(name, true);
            root.AddComponent<Image>();
            // The button starts on the same sprite that is passed as m_UnSelected, each loaded
            // separately by name.
            root.GetComponent<Image>().sprite = Resources.Load<Sprite>("gowndesign_category_bg");
            GownDesignCategoryButton button = root.AddComponent<GownDesignCategoryButton>();
            // The Ok image is 30x30, offset (40, -40) from the button's centre, and takes no
            // touches.
            Build.Set(button, "m_OkImage", NoTouch(Build.Ui("Ok", root, 40, -40, 30, 30)));
            Build.Set(button, "m_Selected", Resources.Load<Sprite>("gowndesign_category_bg_selected"));
            Build.Set(button, "m_UnSelected", Resources.Load<Sprite>("gowndesign_category_bg"));
            return root;
        }

    }
}
