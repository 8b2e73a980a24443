/*
 * Builds the hair salon scene, the bug hunt popup, the drop and hair overlays and the MakeUp
 * scene. HairSalon makes the GameHairSalonScenceManager and a canvas with a hair collider, Next
 * and a HairSalonAllItemView panel; each of the panel's six tool rects holds one kind of tool, and
 * only the shampoo rect starts active. Wash, dye and comb tools all share the hair object as
 * mCollider, the dyes share one loading bar, and every dye and comb gets its own lock overlay and
 * audio source. The dryer asks Tables.Prefab for HairSalonDropWater, the name DropWater answers
 * to.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    // The hair salon: the tool panel (shampoo, shower, dryer, bug comb, dyes, combs), the Dye/Comb
    // tabs, the hair's collider, Next; the bug hunt popup, the overlays that the shampoo step loads,
    // and the plain MakeUp scene that Next leads to. The hair items come from the dress table.
    public static class HairSalonScene
    {
        [Scene("HairSalon")]
        static void HairSalon()
        {
            GameObject canvas;
            Camera ui = Build.UICamera(out canvas).GetComponent<Camera>();
            Build.MainCamera(new Vector3(0, 1, -8));
            GameObject scene = Build.Go("HairSalon", (Transform)null, typeof(GameHairSalonScenceManager));
            GameHairSalonScenceManager manager = scene.GetComponent<GameHairSalonScenceManager>();
            GameObject salon = Build.Canvas("SalonUI", scene, ui);
            GameObject hair = Build.Go("HairCollider", salon);
            // The hair area is 400x400, centred 150 above the canvas middle, with a 2D collider.
            // The same object is given to the wash tools, dyes and combs.
            hair.AddComponent<RectTransform>().anchoredPosition = new Vector2(0, 150);
            hair.AddComponent<BoxCollider2D>().size = new Vector2(400, 400);

            CCButton next = Build.Button<CCButton>("Btn_Next", salon, GameButtonID.Scene_Next, 560, -300);
            next.gameObject.AddComponent<NextButtonShowControl>();
            // The Next effect starts hidden.
            Build.Go("NextEffect", next.gameObject, typeof(ParticleSystem)).SetActive(false);
            manager.nextBtn = next;

            // The panel rests at local y 0 (its slide ends there); the tools sit at the bottom.
            GameObject panel = Build.Ui("ItemPanel", salon, 0, 0, 1366, 768);
            panel.GetComponent<Image>().raycastTarget = false;
            HairSalonAllItemView items = panel.AddComponent<HairSalonAllItemView>();
            manager.allItemView = items;
            // The plate is at y -300 and 960x128, the same rect that Rect gives every tool rect,
            // so all tools line up on it.
            items.plateRect = Build.Ui("Plate", panel, 0, -300, 960, 128).GetComponent<Image>();
            items.shampooRect = Rect("Shampoo", panel, true);
            items.showerRect = Rect("Shower", panel, false);
            items.direrRect = Rect("Direr", panel, false);
            items.bacteria_combRect = Rect("BacteriaComb", panel, false);
            items.dyeRect = Rect("Dyes", panel, false);
            items.combRect = Rect("Combs", panel, false);

            foreach (HairSalonStepType step in new[] { HairSalonStepType.Shampoo, HairSalonStepType.Shower })
            {
                // The name joins the step's name and Tool, as in ShampooTool. The step chooses
                // which rect the tool goes under.
                HairSalonWashView wash = Tool<HairSalonWashView>(step + "Tool", (step == HairSalonStepType.Shampoo ? items.shampooRect : items.showerRect).gameObject, 0);
                wash.step = step;
                wash.mCollider = hair;
            }

            HairSalonDirerView dryer = Tool<HairSalonDirerView>("Dryer", items.direrRect.gameObject, 0);
            // DryerInUse gets an AudioSource besides its Image and starts hidden.
            dryer.moveTarget = Build.Ui("DryerInUse", dryer.gameObject, 0, 0, 120, 120, typeof(AudioSource)).GetComponent<RectTransform>();
            dryer.moveTarget.gameObject.SetActive(false);
            dryer.lineImg = Build.Ui("Line", dryer.gameObject, 0, 0, 10, 60).GetComponent<Image>();
            dryer.dropWater = (GameObject)Tables.Prefab("HairSalonDropWater");
            dryer.paoWaterParent = Build.Go("WetSpots", items.direrRect.gameObject).AddComponent<RectTransform>();
            // The y of 450 is relative to the dryer rect at -300, so the wet spots sit at y 150 in
            // the panel, the same height as the hair collider's centre.
            dryer.paoWaterParent.anchoredPosition = new Vector2(0, 450);
            for (int i = 0; i < 3; i++)
            {
                // x = -130 + i * 130 places the three spots at -130, 0 and 130, with index 0 to 2.
                // Their images take no touches.
                HairSalonPaoWater pao = Build.Ui<HairSalonPaoWater>("Pao" + i, dryer.paoWaterParent.gameObject, -130 + i * 130, 0, 100, 100);
                pao.GetComponent<Image>().raycastTarget = false;
                pao.waterRect = Build.Go("Water", pao.gameObject).AddComponent<RectTransform>();
                pao.index = i;
            }

            HairSalonBacteriaCombView bugComb = Tool<HairSalonBacteriaCombView>("BugComb", items.bacteria_combRect.gameObject, 0);
            bugComb.paoWaterParent = Build.Go("CombTarget", items.bacteria_combRect.gameObject).AddComponent<RectTransform>();
            // The same offset as the wet spots puts the comb target at y 150, the hair's centre.
            bugComb.paoWaterParent.anchoredPosition = new Vector2(0, 450);
            bugComb.audio = bugComb.gameObject.AddComponent<AudioSource>();

            // One loading bar, with an 80x10 fill, is shared by all eight dyes and starts hidden.
            RectTransform loadingRect = Build.Go("DyeLoading", items.dyeRect.gameObject).AddComponent<RectTransform>();
            HairSalonChangeColorLoadingControl loading = loadingRect.gameObject.AddComponent<HairSalonChangeColorLoadingControl>();
            loading.rect = loadingRect;
            loading.fill = Build.Ui("Fill", loading.gameObject, 0, 0, 80, 10).GetComponent<Image>();
            loading.gameObject.SetActive(false);
            for (int i = 2; i <= 9; i++)
            {
                // i runs from 2 to 9, so there are eight dyes with hairColorIndex 2 to 9. x = -455
                // + (i - 2) * 130 spreads them from -455 to 455, within the 960-wide plate.
                HairSalonDyeView dye = Tool<HairSalonDyeView>("Dye_" + i, items.dyeRect.gameObject, -455 + (i - 2) * 130);
                dye.hairColorIndex = i;
                dye.childImage = Build.Ui("Color", dye.gameObject, 0, 0, 80, 80).transform;
                dye.loadingC = loading;
                dye.btnState = Lock(dye.gameObject);
                dye.mCollider = hair;
                dye.sound = dye.gameObject.AddComponent<AudioSource>();
            }
            for (int i = 1; i <= 3; i++)
            {
                // i runs from 1 to 3, so x = -260 + i * 130 gives -130, 0 and 130, with
                // hairTypeIndex 1 to 3. Each comb's effect starts hidden.
                HairSalonCombView comb = Tool<HairSalonCombView>("Comb_" + i, items.combRect.gameObject, -260 + i * 130);
                comb.hairTypeIndex = i;
                comb.mCollider = hair;
                comb.ps = Build.Go("CombEffect", comb.gameObject, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
                comb.ps.gameObject.SetActive(false);
                comb.btnState = Lock(comb.gameObject);
                comb.sound = comb.gameObject.AddComponent<AudioSource>();
            }

            items.ps = Build.Go("CompletePS", panel, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
            items.ps.gameObject.SetActive(false);
            // The mask covers the 1366x168 band at y -300 behind the tools, starts hidden and is
            // passed as m_Mask.
            GameObject mask = Build.Ui("Mask", panel, 0, -300, 1366, 168);
            mask.SetActive(false);
            Build.Set(items, "m_Mask", mask);

            GameObject midRight = Build.Go("MidRight", salon);
            midRight.AddComponent<RectTransform>().anchoredPosition = new Vector2(600, 0);
            GameObject tabs = Build.Ui("Tabs", midRight, 0, 0, 120, 260);
            items.midRightRect = tabs.GetComponent<RectTransform>();
            items.toggleG = tabs.AddComponent<HairSalonToggleGroup>();
            for (int i = 0; i < 2; i++)
            {
                // Tab_Dye sits at y 60 and Tab_Comb at -60. They are added to toggleList in that
                // order, so index 0 is the dye tab.
                HairSalonToggleBtn tab = Build.Ui<HairSalonToggleBtn>(i == 0 ? "Tab_Dye" : "Tab_Comb", tabs, 0, 60 - i * 120, 100, 100);
                tab.onMark = Build.Ui("On", tab.gameObject, 0, 0, 100, 100);
                tab.onMark.GetComponent<Image>().raycastTarget = false;
                items.toggleG.toggleList.Add(tab);
            }
            // TabLock spans the whole 120x260 tab group and is created last, so it draws over both
            // tabs. The group starts hidden.
            items.toggleG.img = Build.Ui("TabLock", tabs, 0, 0, 120, 260).GetComponent<Image>();
            tabs.SetActive(false);
        }

        // A tool rect of the panel.
        static RectTransform Rect(string name, GameObject panel, bool active)
        {
            // All six tool rects share the plate's position and size; the active flag decides
            // which ones show at start.
            GameObject go = Build.Ui(name, panel, 0, -300, 960, 128);
            go.GetComponent<Image>().raycastTarget = false;
            go.SetActive(active);
            return go.GetComponent<RectTransform>();
        }

        // A draggable tool with its image and the trigger point at its centre.
        static T Tool<T>(string name, GameObject parent, float x) where T : HairSalonBaseItem
        {
            // The constraint is what lets baseImg and Trigger be set here for every tool type.
            // Only x varies, and every tool sits at y 0 of its rect at 100x100.
            T tool = Build.Ui<T>(name, parent, x, 0, 100, 100);
            tool.baseImg = tool.GetComponent<Image>();
            tool.Trigger = Build.Go("Trigger", tool.gameObject).AddComponent<RectTransform>();
            return tool;
        }

        // The lock overlay of a dye or comb (its own object: the lock state shows or hides it).
        static HairSalonButtonState Lock(GameObject button)
        {
            // At (30, 30) the 40x40 overlay sits in the upper right of the 100x100 tool, and it
            // takes no touches.
            HairSalonButtonState state = Build.Ui<HairSalonButtonState>("Lock", button, 30, 30, 40, 40);
            state.GetComponent<Image>().raycastTarget = false;
            return state;
        }

        [Prefab("HairSalonDropWater")]
        static GameObject DropWater(string name)
        {
            GameObject root = Build.Prefab(name, true);
            HairSalonDropWaterControl drop = root.AddComponent<HairSalonDropWaterControl>();
            drop.img = Build.Ui("Drop", root, 0, 0, 20, 30).GetComponent<Image>();
            drop.img.raycastTarget = false;
            // imgRect is the drop image's own rect, kept apart from the image field.
            drop.imgRect = drop.img.rectTransform;
            return root;
        }

        [Prefab("HairSalonFindBug")]
        static GameObject FindBug(string name)
        {
            GameObject root = Build.Prefab(name, true);
            ((RectTransform)root.transform).sizeDelta = new Vector2(1366, 768);
            HairSalonFindBugView panel = root.AddComponent<HairSalonFindBugView>();
            Build.Ui("Bg", root, 0, 0, 1366, 768);
            // The positions are indexed by i - 1: Bug1 is at (0, 280), Bug2 at (0, 0), Bug3 at
            // (-450, -250) and Bug4 at (450, 0), with index 1 to 4.
            Vector2[] at = { new Vector2(0, 280), new Vector2(0, 0), new Vector2(-450, -250), new Vector2(450, 0) };
            for (int i = 1; i <= 4; i++)
            {
                GameObject go = Build.Ui("Bug" + i, root, at[i - 1].x, at[i - 1].y, 80, 80);
                go.GetComponent<Image>().raycastTarget = false;
                HairSalonBug1View bug = go.AddComponent<HairSalonBug1View>();
                bug.index = i;
                bug.bugPanel = panel;
                bug.bug = Build.Ui("bug", go, 0, 0, 80, 80).GetComponent<Image>();
                bug.bugRect = bug.bug.rectTransform;
                // The outer object takes no touches. Taps are taken by the inner bug image, whose
                // Button calls the view's onClickHandler.
                bug.bug.gameObject.AddComponent<Button>().onClick.AddListener(bug.onClickHandler);
                bug.ps = Build.Go("BugEffect", go, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
                bug.ps.gameObject.SetActive(false);
            }
            return root;
        }

        [Prefab("drop/moveHair")]
        [Prefab("drop/moveDropWater")]
        static GameObject MoveOverlay(string name)
        {
            GameObject root = Build.Prefab(name);
            // The clip base is the part after the slash, in lower case: drop/moveHair gives
            // movehair, so the clips are movehair_start, movehair_loop and movehair_end, and
            // base_str is movehair.
            string clip = name.Substring(name.IndexOf('/') + 1).ToLowerInvariant();
            Build.Clips(root, clip + "_start", clip + "_loop", clip + "_end");
            root.AddComponent<HairMoveAnimationControl>().base_str = clip;
            // The hair overlay gets one skinned mesh child and returns early. The drop overlay
            // instead gets three MeshRenderer children, water0 to water2, added to waterList in
            // order.
            if (name == "drop/moveHair")
            {
                Build.Go("hair", root, typeof(SkinnedMeshRenderer));
                return root;
            }
            List<GameObject> drops = root.AddComponent<HairSalonDyeWaterHideControl>().waterList;
            for (int i = 0; i < 3; i++)
                drops.Add(Build.Go("water" + i, root, typeof(MeshRenderer)));
            return root;
        }

        // The files hold no MakeUp code: a bare scene.
        [Scene("MakeUp")]
        static void MakeUp()
        {
            GameObject canvas;
            Build.UICamera(out canvas);
            Build.MainCamera(new Vector3(0, 1, -8));
            // The scene has the two cameras and one object with a CCSceneBase.
            Build.Go("MakeUp", (Transform)null, typeof(CCSceneBase));
        }
    }
}
