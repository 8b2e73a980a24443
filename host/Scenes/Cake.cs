/*
 * Builds the cake design scene and the prefabs and textures that the scene loads by name. The
 * scene method makes the UI camera and canvas, a 3-D camera over the cake stand, the scrolling
 * item list, the navigation buttons and the step bar. It then wires CakeControl, CakeUIControl and
 * the scene manager by setting their fields by name through Build.Set, which throws
 * ArgumentException when a name is not found. The prefab methods answer wildcard names: item
 * buttons pick their component from the name's suffix, shapes stack the layers of the Layers table
 * as cylinder sides with colliders, and ribbons read their index and layer from fixed places in
 * the name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    // The cake design scene: the cake stand, the item list, Next / Previous, the cake shapes and
    // items, the pattern and brush textures, and the cake photo popup.
    public static class CakeScene
    {
        // Radius, bottom and top of each cake layer (1 = bottom).
        static readonly Vector3[] Layers = { new Vector3(0.3f, 0f, 0.25f), new Vector3(0.2f, 0.25f, 0.45f) };

        [Scene("Cakedesign")]
        static void Cakedesign()
        {
            GameObject canvas;
            Camera ui = Build.UICamera(out canvas).GetComponent<Camera>();
            // Passing true adds a PhysicsRaycaster, so taps reach the cake's colliders.
            Camera main = Build.MainCamera(new Vector3(-0.1f, 0.95f, 1.34f), true);
            // The 180-degree yaw turns the camera to face -Z, back toward the stand, and the
            // 26.88-degree pitch tilts it down.
            main.transform.localEulerAngles = new Vector3(26.88f, 180f, 0f);
            main.fieldOfView = 60;
            GameObject scene = Build.Go("Cakedesign", (Transform)null, typeof(CakedesignSceneManager));

            GameObject stage = Build.Go("CakeStage", scene);
            GameObject rotate = Build.Go("Rotate", stage, typeof(CCRotate));
            GameObject tray = Build.Go("Tray", rotate);
            GameObject stand = Build.Go("Base", stage, typeof(MeshRenderer));
            // These two named textures make up the list handed to m_BaseTextureList below.
            Texture2D[] bases = { new Texture2D(4, 4), new Texture2D(4, 4) };
            bases[0].name = "cakedesign_base_001";
            bases[1].name = "cakedesign_base_002";

            GameObject uiRoot = Build.Canvas("CakeUI", scene, ui);
            GameObject panel = Build.Ui("ItemPanel", uiRoot, 560, -30, 240, 640);
            // The collider matches the panel's 240 x 640 size and goes to CakeControl as
            // m_UICollider.
            panel.AddComponent<BoxCollider>().size = new Vector3(240, 640, 10);
            ScrollRect list = Build.Ui<ScrollRect>("ItemList", panel, 0, 0, 240, 640);
            list.horizontal = false;
            // RectMask2D clips the grid to the list's rectangle.
            list.gameObject.AddComponent<RectMask2D>();
            // The grid hangs from the list's top edge, so local Y 0 shows its first items.
            GameObject content = Build.Ui("Content", Build.Go("Top", list.gameObject, new Vector3(0, 320, 0)), 0, 0, 240, 640);
            ((RectTransform)content.transform).pivot = new Vector2(0.5f, 1f);
            content.AddComponent<GridLayoutGroup>();
            list.content = (RectTransform)content.transform;
            CCScrollControl scroll = list.gameObject.AddComponent<CCScrollControl>();
            Build.Set(scroll, "m_GridGroup", content.GetComponent<GridLayoutGroup>());
            Build.Set(scroll, "m_ScrollRect", list);

            // Next sits at (600, 320), Previous 140 units to its left, and Back at the far left.
            SceneNextButton next = Build.Button<SceneNextButton>("Btn_Next", uiRoot, GameButtonID.Scene_Next, 600, 320);
            GameObject pre = Build.Button<CCButton>("Btn_Previous", uiRoot, GameButtonID.Scene_Previous, 460, 320).gameObject;
            Build.Button<CCButton>("Btn_Back", uiRoot, GameButtonID.Scene_Back, -610, 320);
            SceneStepControl steps = Build.Ui<SceneStepControl>("StepBar", uiRoot, 0, 330, 600, 60);
            // Six marks, 100 apart and centred on the bar, run from x -250 to 250.
            GameObject[] marks = new GameObject[6];
            for (int i = 0; i < marks.Length; i++)
                marks[i] = Build.Ui("Step_" + i, steps.gameObject, -250 + i * 100, 0, 60, 60);
            Build.Set(steps, "m_StepMarks", marks);
            Build.Set(steps, "m_FirstStep", -1);
            Image ribbonIcon = Build.Ui("RibbonIcon", uiRoot).GetComponent<Image>();
            ribbonIcon.raycastTarget = false;
            // The ribbon icon starts hidden and takes no touches.
            ribbonIcon.gameObject.SetActive(false);

            CakeControl cake = stage.AddComponent<CakeControl>();
            Build.Set(cake, "m_UICollider", panel.GetComponent<BoxCollider>());
            Build.Set(cake, "m_CakeRotate", rotate.GetComponent<CCRotate>());
            Build.Set(cake, "m_CameratRototate", Build.Go("CameraPivot", stage, new Vector3(0, 0.3f, 0)).transform);
            Build.Set(cake, "m_CakeDown", Build.Go("CakeDown", stage));
            Build.Set(cake, "m_Base", stand.GetComponent<MeshRenderer>());
            Build.Set(cake, "m_BaseTextureList", new List<Texture2D>(bases));
            Build.Set(cake, "m_RibbonIcon", ribbonIcon);

            CakeUIControl control = Build.Go("CakeUIControl", uiRoot, typeof(CakeUIControl)).GetComponent<CakeUIControl>();
            Build.Set(control, "m_CategoryScroll", scroll);
            Build.Set(control, "m_CakeControl", cake);
            // Two markers, the top one 150 units above the centre.
            Build.Set(control, "m_cakeCenter", Build.Ui("CakeCenter", uiRoot, 0, 0, 10, 10).transform);
            Build.Set(control, "m_cakeTop", Build.Ui("CakeTop", uiRoot, 0, 150, 10, 10).transform);
            Build.Set(control, "m_PreButton", pre);
            Build.Set(control, "m_NextButton", next);

            CakedesignSceneManager manager = scene.GetComponent<CakedesignSceneManager>();
            // The tray is a child of Rotate, so it turns along with the CCRotate.
            Build.Set(manager, "m_Tray", tray);
            Build.Set(manager, "m_NextButton", next);
        }

        [Prefab("cakedesign_button_*")]
        static GameObject ItemButton(string name)
        {
            GameObject root = Build.Prefab(name, true);
            ((RectTransform)root.transform).sizeDelta = new Vector2(150, 150);
            root.AddComponent<Image>();
            Image icon = Build.Ui("Icon", root).GetComponent<Image>();
            icon.raycastTarget = false;
            GameObject selected = Build.Ui("Selected", root);
            CakeItemButton b;
            // Substring(18) drops the 18-character "cakedesign_button_", so
            // "cakedesign_button_shape" gives "shape"; any suffix not listed gets a decoration
            // button.
            switch (name.Substring(18))
            {
                case "shape": b = root.AddComponent<CakeShapeButton>(); break;
                case "frosting":
                    b = root.AddComponent<CakeFrostingButton>();
                    Build.Set(b, "m_HandTran", Build.Go("Hand", root, new Vector3(-20, 20, 0)).transform);
                    Build.Set(b, "m_DrawTran", Build.Go("Draw", root).transform);
                    break;
                case "patten": b = root.AddComponent<CakePattenButtom>(); break;
                case "ribbon": b = root.AddComponent<CakeRibbonButton>(); break;
                case "topper": b = root.AddComponent<CakeTopperButton>(); break;
                default: b = root.AddComponent<CakeDecorationButton>(); break;
            }
            Build.Set(b, "m_Icon", icon);
            Build.Set(b, "m_Selected", selected);
            return root;
        }

        // A cake shape: each layer is a frosting mesh and a pattern mesh around it.
        [Prefab("cake_shape_*")]
        static GameObject Shape(string name)
        {
            GameObject root = Build.Prefab(name);
            GameObject pattens = Build.Go("Patten", root);
            GameObject colors = Build.Go("Layers", root);
            // With two entries in Layers, this makes layer_01, layer_02, patten_01 and patten_02.
            for (int i = 0; i < Layers.Length; i++)
            {
                CakeColorControl color = Layer("layer_0" + (i + 1), colors, Layers[i].x, Layers[i].y, Layers[i].z).AddComponent<CakeColorControl>();
                Build.Set(color, "m_layerNumber", i + 1);
                // The pattern band is 0.002 wider than the frosting, so it sits just outside it.
                Layer("patten_0" + (i + 1), pattens, Layers[i].x + 0.002f, Layers[i].y, Layers[i].z).AddComponent<CakePattenItem>().m_layer = i + 1;
            }
            pattens.AddComponent<CakePattenControl>();
            // The top collider sits at the last layer's top (0.45) and is 0.4 across, twice its
            // radius of 0.2.
            Vector3 top = Layers[Layers.Length - 1];
            GameObject topper = Build.Go("Top", root, new Vector3(0, top.z, 0), typeof(CakeTopTag));
            topper.AddComponent<BoxCollider>().size = new Vector3(top.x * 2, 0.05f, top.x * 2);
            Build.Go("Piece", root, typeof(CakePiectTag));
            Build.Go("Cake3D", root, typeof(Cake3DControl));
            root.AddComponent<CakeColorManager>();
            return root;
        }

        static GameObject Layer(string name, GameObject parent, float radius, float bottom, float top)
        {
            GameObject go = Build.Go(name, parent, typeof(MeshFilter), typeof(MeshRenderer));
            Mesh mesh = Band(radius, bottom, top);
            go.GetComponent<MeshFilter>().sharedMesh = mesh;
            // The same mesh goes to the renderer's filter and to the collider, so touches hit
            // exactly what is drawn.
            go.AddComponent<MeshCollider>().sharedMesh = mesh;
            return go;
        }

        // The side of a cylinder facing outwards, u around and v up.
        static Mesh Band(float radius, float bottom, float top)
        {
            const int n = 24;
            // n + 1 columns of a bottom and a top vertex: the first and last columns share a place
            // but have u 0 and 1, so the texture wraps once around. For n = 24 that is 50 vertices
            // and 144 triangle indices.
            Vector3[] v = new Vector3[(n + 1) * 2];
            Vector2[] uv = new Vector2[v.Length];
            int[] t = new int[n * 6];
            for (int i = 0; i <= n; i++)
            {
                float a = Mathf.PI * 2 * i / n;
                v[i * 2] = new Vector3(Mathf.Cos(a) * radius, bottom, Mathf.Sin(a) * radius);
                v[i * 2 + 1] = new Vector3(v[i * 2].x, top, v[i * 2].z);
                uv[i * 2] = new Vector2((float)i / n, 0);
                uv[i * 2 + 1] = new Vector2((float)i / n, 1);
                // The last column closes the ring and has no quad to its right.
                if (i == n)
                    break;
                int[] quad = { i * 2, i * 2 + 1, i * 2 + 2, i * 2 + 1, i * 2 + 3, i * 2 + 2 };
                quad.CopyTo(t, i * 6);
            }
            Mesh mesh = new Mesh();
            mesh.vertices = v;
            mesh.uv = uv;
            mesh.triangles = t;
            return mesh;
        }

        // ribbon_SSS_III_LLL: a band round the foot of layer LLL.
        [Prefab("ribbon_*")]
        static GameObject Ribbon(string name)
        {
            GameObject root = Build.Prefab(name);
            CakeRibbonTag tag = root.AddComponent<CakeRibbonTag>();
            // "ribbon_" is 7 characters, so III sits at 11–13 and LLL at 15–17;
            // "ribbon_001_002_001" gives index 2, layer 1. Text that is not a number throws
            // FormatException.
            tag.index = int.Parse(name.Substring(11, 3));
            tag.layer = int.Parse(name.Substring(15, 3));
            // The clamp keeps the layer within 1..2, so layer 0 uses the bottom layer and layer 5
            // the top one.
            Vector3 l = Layers[Mathf.Clamp(tag.layer, 1, Layers.Length) - 1];
            // For layer 1, this is a band of radius 0.305 running from y 0 to 0.05.
            Layer("band", root, l.x + 0.005f, l.y, l.y + 0.05f);
            return root;
        }

        [Prefab("cake_topper_*")]
        static GameObject Topper(string name)
        {
            GameObject root = Build.Prefab(name);
            // The model is placed at the top of the last layer, y 0.45.
            Build.Go("Model", root, new Vector3(0, Layers[Layers.Length - 1].z, 0), typeof(MeshRenderer));
            return root;
        }

        [Prefab("cake_decoration_*")]
        static GameObject Decoration(string name)
        {
            GameObject root = Build.Prefab(name);
            Build.Go("Model", root, typeof(MeshRenderer)).transform.localScale = Vector3.one * 0.05f;
            return root;
        }

        [Prefab("caketool_patten")]
        static GameObject PattenTool(string name)
        {
            GameObject root = Build.Prefab(name);
            root.AddComponent<Animator>();
            Build.Go("Point", root, new Vector3(0, -0.1f, 0), typeof(CakePattenPointTag));
            return root;
        }

        [Prefab("Cake_Shot")]
        static GameObject Shot(string name)
        {
            // Popup gives a 1366 x 768 root whose Image keeps touches off the scene under it.
            GameObject root = Build.Popup(name);
            Image picture = Build.Ui("Picture", root, 0, 40, 740, 530).GetComponent<Image>();
            Build.Button<CCButton>("Btn_Download", root, GameButtonID.Download, 0, -300);
            Build.Button<CCButton>("Btn_Close", root, GameButtonID.Popup_Close, 450, 300);
            Build.Set(root.AddComponent<CakeShotControl>(), "m_Picture", picture);
            return root;
        }

        // Pattern pictures (256 x 256, as the pattern kit paints them pixel for pixel), frosting colour
        // textures (cake_colormat_001 on, the same size) and cream brushes (32 x 32): blank white
        // textures of those sizes.
        [Prefab("cakedesign_patten_*")]
        [Prefab("cake_colormat_0*")]
        static Texture2D Patten(string name)
        {
            return Build.Blank(name, 256);
        }

        [Prefab("brush/brush_cream_*")]
        static Texture2D Brush(string name)
        {
            // Substring(6) drops "brush/", so "brush/brush_cream_01" gives a texture named
            // "brush_cream_01".
            return Build.Blank(name.Substring(6), 32);
        }
    }
}
