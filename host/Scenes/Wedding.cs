/*
 * Builds the wedding ceremony scene and the prefabs it loads. WeddingCeremony sets up the cameras,
 * a WeddingCeremonySceneManager, tagged venue and character parents, two guests, camera timelines
 * and hidden animation groups, and gives the manager each of them through Build.Set. The screen
 * builders share three helpers: ScreenCanvas makes a sort-5 canvas with a sliding ScreenRoot, Mark
 * makes images that ignore touches, and Next makes the advance button. Each screen builder then
 * attaches its screen control and hands it the root and buttons. The remaining builders make venue
 * models, dresses, rings, the score popup and cake pieces, several keyed by wildcard prefab names.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    // The wedding ceremony: the venue with its tagged parents, the officiant, the guests, the camera
    // timelines, the cake arrows; the screens, the venue items, the rings, the dresses and the score popup.
    public static class WeddingScene
    {
        [Scene("WeddingCeremony")]
        static void WeddingCeremony()
        {
            GameObject canvas;
            // The screens are overlay canvases (sort 5): the popups go on an overlay canvas of sort 100 above them.
            Build.UICamera(out canvas).transform.Find("PopupCanvas").GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceOverlay;
            Camera main = Build.MainCamera(new Vector3(0, 1.3f, 18.4f));
            main.fieldOfView = 60;
            GameObject scene = Build.Go("WeddingCeremony", (Transform)null, typeof(WeddingCeremonySceneManager));
            WeddingCeremonySceneManager manager = scene.GetComponent<WeddingCeremonySceneManager>();

            // Unity throws if a tag is not defined in the project's tag list, so each of these
            // tags must exist.
            Build.Go("Arches", scene, new Vector3(0, 0, 2)).tag = "wedding_venue_arches";
            Build.Go("AislePetals", scene, new Vector3(0, 0, 6)).tag = "wedding_venue_aislepetals";
            Build.Go("AisleDecors", scene, new Vector3(0, 0, 6)).tag = "wedding_venue_aisledecors";
            Build.Go("GroomRoot", scene, new Vector3(0.6f, 0, 1)).tag = "wedding_groom_rootbone";
            Build.Go("FlowerGirlRoot", scene).tag = "wedding_flowergirl";
            GameObject guests = Build.Go("Guests", scene);
            // Two guests stand at x -2 and 2, z 5, each with GuestLookAtBride.
            for (int i = 0; i < 2; i++)
                Build.Go("Guest_" + (i + 1), guests, new Vector3(i * 4 - 2, 0, 5), typeof(GuestLookAtBride));

            // The scene's Next Screen button sits on the main UI canvas, not on a screen canvas.
            Build.Set(manager, "m_NextScreenBtn", Build.Button<WeddingNextScreenButton>("Btn_NextScreen", canvas, GameButtonID.Next_Screen, 560, -320));
            Build.Set(manager, "m_MushiAnim", Build.Go("Mushi", scene, new Vector3(0, 0, 0.5f), typeof(Animator)).GetComponent<Animator>());
            Build.Set(manager, "m_Guest", guests);
            // Substring(2) drops the "m_" prefix, so the field m_CameraLookGirl gets a timeline
            // object named CameraLookGirl; the field list and the object names stay in step.
            foreach (string t in new[] { "m_InitAnim", "m_01", "m_02", "m_03", "m_04", "m_05", "m_Kiss", "m_CameraLookGirl", "m_CameraGroomSmall" })
                Build.Set(manager, t, Timeline(t.Substring(2), scene));
            // These four groups start inactive and are named from their fields in the same way.
            foreach (string t in new[] { "m_WearRing", "m_Dance", "m_Hug", "m_TaoJieZhi" })
            {
                GameObject go = Build.Go(t.Substring(2), scene);
                go.SetActive(false);
                Build.Set(manager, t, go);
            }
            Build.Set(manager, "m_3DModelParent", Build.Go("Models", scene).transform);
            // The two guides mirror each other, ending 200 units left and right of the finger.
            Build.Set(manager, "m_LeftArrowGuide", Arrow("LeftArrowGuide", canvas, -200));
            Build.Set(manager, "m_RightArrowGuide", Arrow("RightArrowGuide", canvas, 200));
            Build.Set(manager, "m_CakeLight", Build.Go("CakeLight", scene, new Vector3(3, 4, -3)).transform);

            // The curtain image covers the whole 1366x768 screen but lets touches through.
            GameObject curtain = Build.Go("Curtain", canvas, typeof(WeddingCurtainControl));
            Build.Ui("CurtainImage", curtain, 0, 0, 1366, 768).GetComponent<Image>().raycastTarget = false;
        }

        // A camera timeline: with no clips it puts the camera at its mark and removes itself.
        static GameObject Timeline(string name, GameObject parent)
        {
            // The mark and target are local to the timeline: position (0, 1.5, -4) faces toward
            // (0, 1, 2), 6 units ahead. Because the timeline is left inactive, its components get
            // no Start or Update until it is switched on.
            GameObject go = Build.Go(name, parent);
            GameObject pos = Build.Go("CameraPosition", go, new Vector3(0, 1.5f, -4));
            GameObject target = Build.Go("CameraTarget", go, new Vector3(0, 1, 2));
            WeddingMainCameraControl c = go.AddComponent<WeddingMainCameraControl>();
            Build.Set(c, "m_CameraPosition", pos.transform);
            Build.Set(c, "m_CameraTarget", target.transform);
            go.SetActive(false);
            return go;
        }

        static ArrowGuide Arrow(string name, GameObject parent, float endX)
        {
            GameObject go = Build.Go(name, parent);
            GameObject finger = Build.Ui("Finger", go);
            // The arrow sits halfway between finger and end. For endX -200, the end is at (-200,
            // -250) and the 300-tall arrow at (-100, -125).
            GameObject end = Build.Ui("End", go, endX, -250, 40, 40);
            GameObject arrow = Build.Ui("Arrow", go, endX / 2, -125, 40, 300);
            // GetComponentsInChildren also returns the root's own Image, if any. Every guide image
            // is made to ignore touches so the guide does not block the screen beneath.
            foreach (Image i in go.GetComponentsInChildren<Image>())
                i.raycastTarget = false;
            ArrowGuide a = go.AddComponent<ArrowGuide>();
            Build.Set(a, "m_Finger", finger);
            Build.Set(a, "m_EndPos", end);
            Build.Set(a, "m_Arrow", arrow);
            return a;
        }

        // A screen loaded under the UI camera: an overlay canvas and the root that slides.
        static GameObject ScreenCanvas(string name, out GameObject root, float x = 0)
        {
            GameObject go = Build.Prefab(name, true);
            // x sets where ScreenRoot starts. Only the venue screen passes a value (470); the
            // other screens start centred.
            root = Build.Ui("ScreenRoot", go, x, 0, 1366, 768);
            root.GetComponent<Image>().raycastTarget = false;
            go.AddComponent<Canvas>().sortingOrder = 5;
            return go;
        }

        static GameObject Mark(string name, GameObject parent, bool active = false)
        {
            GameObject go = Build.Ui(name, parent);
            go.GetComponent<Image>().raycastTarget = false;
            // Marks start hidden unless asked otherwise, and their images do not catch touches.
            go.SetActive(active);
            return go;
        }

        static WeddingNextScreenButton Next(GameObject parent, float x, float y)
        {
            return Build.Button<WeddingNextScreenButton>("Btn_Next", parent, GameButtonID.Next_Screen, x, y);
        }

        [Prefab("Canvas_Venue")]
        static GameObject Venue(string name)
        {
            GameObject root;
            GameObject go = ScreenCanvas(name, out root, 470);
            string[] names = { "Arches", "AislePetals", "AisleDecors", "Musics" };
            for (int i = 0; i < names.Length; i++)
            {
                VenueCategoryButton b = Build.Ui<VenueCategoryButton>("Category_" + names[i], root, 380, 270 - i * 130, 120, 120);
                // Category values start at 1, so the buttons map to VenueCategory 1-4 in order,
                // stacked at y 270, 140, 10 and -120.
                b.category = (VenueCategory)(i + 1);
                Build.Set(b, "m_Select", Mark("Select", b.gameObject));
                // Only Unselect starts shown, so every category begins unselected.
                Build.Set(b, "m_Unselect", Mark("Unselect", b.gameObject, true));
                Build.Set(b, "m_SelectBcakground", Mark("Background", b.gameObject));
            }
            GameObject list = Build.Ui("ItemList", root, 570, 0, 220, 768, typeof(ScrollRect), typeof(RectMask2D));
            GameObject content = Build.Ui("Content", list, 0, 0, 220, 768);
            RectTransform rt = (RectTransform)content.transform;
            // The anchors span the list's width at its vertical middle. The bottom pivot keeps the
            // lower edge fixed when the content's height changes, so the content grows upward.
            rt.anchorMin = new Vector2(0, 0.5f);
            rt.anchorMax = new Vector2(1, 0.5f);
            rt.pivot = new Vector2(0.5f, 0);
            GridLayoutGroup grid = content.AddComponent<GridLayoutGroup>();
            // The grid is one column of 150x150 cells with 80 between rows, so each item steps
            // down 230 units.
            grid.cellSize = new Vector2(150, 150);
            grid.spacing = new Vector2(0, 80);
            grid.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
            grid.constraintCount = 1;
            list.GetComponent<ScrollRect>().content = rt;
            list.GetComponent<ScrollRect>().horizontal = false;
            WeddingNextScreenButton next = Next(root, 380, -320);
            // Next starts hidden and is passed twice: as a GameObject and as the button.
            next.gameObject.SetActive(false);
            VenueScreenControl c = go.AddComponent<VenueScreenControl>();
            Build.Set(c, "m_ScreenRoot", root);
            Build.Set(c, "m_ItemContent", rt);
            Build.Set(c, "m_NextScreen", next.gameObject);
            Build.Set(c, "m_ScreenButton", next);
            return go;
        }

        [Prefab("VenueItemButton")]
        static GameObject VenueItem(string name)
        {
            GameObject go = Build.Prefab(name, true);
            ((RectTransform)go.transform).sizeDelta = new Vector2(200, 200);
            go.AddComponent<Image>();
            Image icon = Mark("Icon", go, true).GetComponent<Image>();
            GameObject select = Mark("Select", go);
            VenueItemButton b = go.AddComponent<VenueItemButton>();
            Build.Set(b, "m_IconImage", icon);
            Build.Set(b, "m_Select", select);
            return go;
        }

        [Prefab("wedding_button_state")]
        static GameObject ButtonState(string name)
        {
            GameObject go = Build.Prefab(name, true);
            GameObject mark = Mark("Lock", go);
            Build.Set(go.AddComponent<WeddingButtonState>(), "m_LockMark", mark);
            return go;
        }

        // Venue ornaments: a model with a mesh, an empty effect, and a mask that slides over the model.
        [Prefab("venue/*")]
        static GameObject VenueModel(string name)
        {
            GameObject go = Build.Prefab(name);
            // Names ending _mask get a renderer and a VenueMaskMove from the origin to 3 units up.
            // Names ending _effect stay empty. Every other name gets a "mesh" child with a filter
            // and a renderer.
            if (name.EndsWith("_mask"))
            {
                go.AddComponent<MeshRenderer>();
                VenueMaskMove m = go.AddComponent<VenueMaskMove>();
                m.startPos = Vector3.zero;
                m.endPos = new Vector3(0, 3, 0);
            }
            else if (!name.EndsWith("_effect"))
                Build.Go("mesh", go, typeof(MeshFilter), typeof(MeshRenderer));
            return go;
        }

        [Prefab("Canvas_FollowGirl")]
        static GameObject FlowerGirl(string name)
        {
            GameObject root;
            GameObject go = ScreenCanvas(name, out root);
            for (int i = 1; i <= 5; i++)
            {
                // Dresses Dress_001 to Dress_005 take types 1-5 and stack at y 280, 150, 20, -110
                // and -240.
                FlowerGirlDressItemButton b = Build.Ui<FlowerGirlDressItemButton>("Dress_00" + i, root, 560, 410 - i * 130, 120, 120);
                b.type = (FlowerGirlDressTypes)i;
                Build.Set(b, "m_Select", Mark("Select", b.gameObject));
            }
            WeddingNextScreenButton next = Next(root, 380, -320);
            // The flower-girl Next button starts grey.
            next.grey = true;
            FlowerGirlScreenControl c = go.AddComponent<FlowerGirlScreenControl>();
            Build.Set(c, "m_ScreenRoot", root);
            Build.Set(c, "m_NextScreen", next);
            return go;
        }

        [Prefab("flowergirl/dress/*")]
        static GameObject Dress(string name)
        {
            GameObject go = Build.Prefab(name);
            // The mesh child is named after the text past the last '/'. With no slash, LastIndexOf
            // gives -1, so the whole name is used.
            GameObject mesh = Build.Go(name.Substring(name.LastIndexOf('/') + 1), go, typeof(SkinnedMeshRenderer));
            GameObject bone = Build.Go("MainBone", go);
            // The skinned mesh gets MainBone as its only bone.
            mesh.GetComponent<SkinnedMeshRenderer>().bones = new[] { bone.transform };
            return go;
        }

        [Prefab("flowergirl_hualan")]
        [Prefab("Rings/ringbox_show")]
        static GameObject Animated(string name)
        {
            GameObject go = Build.Prefab(name);
            Build.Go("ring", go);
            // Clip names follow the same last-segment rule: Rings/ringbox_show gives ringbox_show,
            // and flowergirl_hualan, which has no slash, keeps its whole name. Both prefabs also
            // get a "ring" child.
            Build.Clips(go, name.Substring(name.LastIndexOf('/') + 1));
            return go;
        }

        [Prefab("Rings/_ring_*")]
        static GameObject WornRing(string name)
        {
            GameObject go = Build.Prefab(name);
            // Every worn ring uses the ring_move clips, whatever its own name.
            Build.Clips(go, "ring_move");
            go.AddComponent<BindRingOnBride>();
            return go;
        }

        [Prefab("Canvas_SelectRing")]
        static GameObject SelectRing(string name)
        {
            GameObject root;
            GameObject go = ScreenCanvas(name, out root);
            for (int i = 1; i <= 10; i++)
            {
                // Ring_001 to Ring_010 take types 1-10 and run along y -300 from x -500 to 490,
                // 110 apart.
                RingItemButton b = Build.Ui<RingItemButton>(string.Format("Ring_{0:D3}", i), root, -610 + i * 110, -300, 100, 100);
                b.type = (RingItemTypes)i;
                Build.Set(b, "m_Select", Mark("Select", b.gameObject));
            }
            // TopPanel is a child of the canvas, not of ScreenRoot, so it stays put when the root
            // slides. Because it is built later, it draws over the rings.
            GameObject top = Build.Ui("TopPanel", go, 0, 0, 1366, 768);
            top.GetComponent<Image>().raycastTarget = false;
            // At y 400, the button's centre lies above the panel's top edge at 768 / 2 = 384.
            Next(top, 560, 400);
            SelectRingScreenControl c = go.AddComponent<SelectRingScreenControl>();
            Build.Set(c, "m_ScreenRoot", root);
            Build.Set(c, "m_TopPanel", top);
            return go;
        }

        [Prefab("Canvas_Shot")]
        static GameObject Shot(string name)
        {
            GameObject root;
            GameObject go = ScreenCanvas(name, out root);
            GameObject shot = Build.Button<CCButton>("Btn_Shot", root, GameButtonID.Photo_ScreenShot, 560, -300).gameObject;
            GameObject center = Mark("Center", root, true);
            // The picture is 740x530 inside Center, which also holds the download and close
            // buttons; the shot button stays outside Center, on the root.
            Image picture = Mark("Picture", center, true).GetComponent<Image>();
            ((RectTransform)picture.transform).sizeDelta = new Vector2(740, 530);
            Build.Button<CCButton>("Btn_Download", center, GameButtonID.Download, 200, -320);
            Build.Button<CCButton>("Btn_Close", center, GameButtonID.Popup_Close, 420, 280);
            WeddingShotScreenControl c = go.AddComponent<WeddingShotScreenControl>();
            Build.Set(c, "m_ScreenRoot", root);
            Build.Set(c, "m_ShotButton", shot);
            Build.Set(c, "m_Picture", picture);
            Build.Set(c, "m_CenterObj", center);
            return go;
        }

        [Prefab("Wedding_Score")]
        static GameObject Score(string name)
        {
            GameObject go = Build.Prefab(name, true);
            ((RectTransform)go.transform).sizeDelta = new Vector2(1366, 768);
            go.AddComponent<Image>();
            GameSceneID[] scenes = { GameSceneID.Dress_Bride, GameSceneID.Dress_Groom, GameSceneID.GownDesign, GameSceneID.Cakedesign,
                GameSceneID.HairSalon, GameSceneID.Spa, GameSceneID.MakeUp, GameSceneID.CoverShoot };
            for (int i = 0; i < scenes.Length; i++)
                Build.Set(Build.Ui<WeddingSocreProcressCtrl>("Progress_" + scenes[i], go, -200, 280 - i * 60, 400, 40), "m_SceneId", scenes[i]);
            GameObject[] stars = new GameObject[5], halves = new GameObject[5];
            for (int i = 0; i < 5; i++)
            {
                stars[i] = Mark("Star_" + (i + 1), go, true);
                halves[i] = Mark("HalfStar_" + (i + 1), go, true);
                // Each full star shares a spot with its half star, from x 300 to 580 in 70-unit
                // steps. All start at zero scale, so none show at first.
                stars[i].transform.localPosition = halves[i].transform.localPosition = new Vector3(300 + i * 70, 200, 0);
                stars[i].transform.localScale = halves[i].transform.localScale = Vector3.zero;
            }
            WeddingScorePopup p = go.AddComponent<WeddingScorePopup>();
            Build.Set(p, "m_Star", stars);
            Build.Set(p, "m_StarHalf", halves);
            for (int i = 1; i <= 4; i++)
                Build.Set(p, "m_Level" + i, Mark("Level" + i, go));
            Build.Button<CCButton>("Btn_Sure", go, GameButtonID.Popup_Sure, 300, -300);
            Build.Button<CCButton>("Btn_Close", go, GameButtonID.Popup_Close, 600, 320);
            return go;
        }

        [Prefab("SceneCakeControl")]
        static GameObject Cake(string name)
        {
            GameObject go = Build.Prefab(name);
            GameObject rotate = Build.Go("Rotate", go, typeof(CCRotate));
            GameObject pivot = Build.Go("CameraPivot", go);
            GameObject down = Build.Go("CakeDown", go);
            CakeControl c = go.AddComponent<CakeControl>();
            Build.Set(c, "m_CakeRotate", rotate.GetComponent<CCRotate>());
            Build.Set(c, "m_CameratRototate", pivot.transform);
            Build.Set(c, "m_CakeDown", down);
            return go;
        }

        [Prefab("eatcake")]
        static GameObject EatCake(string name)
        {
            GameObject go = Build.Prefab(name);
            string[] anchors = { "m_LeftCakeTrans", "m_RightCakeTrans", "m_LeftDishCakeTrans", "m_RightDishCakeTrans" };
            Transform[] t = new Transform[anchors.Length];
            for (int i = 0; i < anchors.Length; i++)
                t[i] = Build.Go(anchors[i].Substring(2), go).transform;
            WeddingBindCake b = go.AddComponent<WeddingBindCake>();
            for (int i = 0; i < anchors.Length; i++)
                Build.Set(b, anchors[i], t[i]);
            return go;
        }
    }
}
