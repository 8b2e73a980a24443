/*
 * Builds the spa scene and its tray prefab. Spa creates a SpaData object that carries the face and
 * particle controllers, then a UI canvas where each tool sits on its own plant holder inside
 * ToolTray. Four tools stand on the left at x -560 and four on the right at x 560, at y 250, 110,
 * -30 and -170, and the mask takes the cleanser's slot. Tool fills in the parts every drag button
 * shares and then the fields its kind reads. Holder, Plant and Particles are small builders that
 * Tool and Spa share.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    // The spa: its scene manager with Next, SpaData with the face controller and particles,
    // and the tool holders over a canvas centred on the bride's face. Holders fill the canvas, so their
    // local space is canvas space; the face's UV square spans about 390 units around the centre.
    public static class SpaScene
    {
        [Scene("Spa")]
        static void Spa()
        {
            GameObject canvas;
            Camera ui = Build.UICamera(out canvas).GetComponent<Camera>();
            Build.MainCamera(new Vector3(0, 1.5f, -1.2f));
            GameObject scene = Build.Go("Spa", (Transform)null, typeof(SpaSceneManager));

            GameObject data = Build.Go("SpaData", scene, typeof(SpaData), typeof(SpaCharacterControl), typeof(SpaParticleControl));
            // The two cucumber points are mirrored about the vertical centre line, 59 units to
            // either side.
            Build.Set(data.GetComponent<SpaData>(), "m_CucumberPos", new[] { new Vector3(-59, 39, 0), new Vector3(59, 39, 0) });
            SpaCharacterControl face = data.GetComponent<SpaCharacterControl>();
            GameObject head = Build.Go("HeadCollider", data, new Vector3(0, 0, -0.1f), typeof(MeshCollider));
            head.transform.localScale = Vector3.one * 0.3f;
            Build.Set(face, "m_HeadCollider", head.GetComponent<MeshCollider>());
            Build.Set(face, "m_BrushMask", Build.Blank("spa_brush", 8));
            Build.Set(face, "m_Guide", Build.Go("Guide", data).transform);
            // FaceEffect and Pimple play once; Steam and Perfume loop.
            Build.Set(face, "m_FaceEffect", Particles("FaceEffect", data, false));
            SpaParticleControl particles = data.GetComponent<SpaParticleControl>();
            Build.Set(particles, "m_Steam", Particles("Steam", data, true));
            Build.Set(particles, "m_Perfume", Particles("Perfume", data, true));
            Build.Set(particles, "m_Pimple", Particles("Pimple", data, false));

            GameObject spaUi = Build.Canvas("SpaUI", scene, ui);
            Build.Button<CCButton>("Back", spaUi, GameButtonID.Scene_Back, -610, 320, 100, 80);
            // The manager keeps the Next button through its public nextBtn field rather than
            // through Build.Set.
            scene.GetComponent<SpaSceneManager>().nextBtn = Build.Button<CCButton>("Btn_Next", spaUi, GameButtonID.Scene_Next, 600, -320, 100, 80);
            GameObject tray = Holder("ToolTray", spaUi);
            // Every tool gets this DragRoot. It is created after ToolTray, so as a later sibling
            // it draws over all the plants.
            Transform drag = Holder("DragRoot", spaUi).transform;
            // Resources.Load returns null when nothing is found at the path, and GetComponent
            // would then throw. The path matches the Tray builder's Prefab name, and the loaded
            // tray is given to both the mask and the nose strip controls.
            SpaTrayView trayPrefab = Resources.Load<GameObject>("spa/SpaTray").GetComponent<SpaTrayView>();

            SpaPlantControl cleanser = Plant("Plant_Cleanser", tray);
            Tool<SpaCleanserButton>("Cleanser", cleanser.gameObject, -560, 250, drag, SpaCategory.Cleanser);
            SpaPlantControl mask = Plant("Plant_Mask", tray);
            // The mask plant starts hidden at the same spot (-560, 250) as the cleanser, and the
            // cleanser plant holds it as its nozzle.
            cleanser.nozzle = mask;
            Build.Set(mask.gameObject.AddComponent<SpaMaskControl>(), "m_TrayPrefab", trayPrefab);
            Tool<SpaCleanserButton>("Mask", mask.gameObject, -560, 250, drag, SpaCategory.Mask);
            for (int i = 0; i < 2; i++)
            {
                SpaPasteButton patch = Build.Ui<SpaPasteButton>("Cucumber" + i, mask.gameObject, -620 + 120 * i, -300, 80, 80);
                // The patch's own image is fully transparent, so only its Icon shows. The icon
                // ignores touches, so they fall through to the patch.
                patch.GetComponent<Image>().color = new Color(1, 1, 1, 0);
                Image icon = Build.Ui("Icon", patch.gameObject, 0, 0, 80, 80).GetComponent<Image>();
                icon.raycastTarget = false;
                Build.Set(patch, "m_IconImage", icon);
            }
            mask.gameObject.SetActive(false);

            GameObject pimple = Plant("Plant_Pimple", tray).gameObject;
            Tool<SpaPimpleButton>("PimpleSwab", pimple, -560, 110, drag, SpaCategory.PimpleSwab);
            Tool<SpaPimpleButton>("Pimple", pimple, -560, -30, drag, SpaCategory.Pimple);
            Tool<SpaSteamButton>("Steam", Plant("Plant_Steam", tray).gameObject, -560, -170, drag, SpaCategory.Steam);

            GameObject nose = Plant("Plant_Nosestrip", tray).gameObject;
            SpaNosestripControl noseControl = nose.AddComponent<SpaNosestripControl>();
            Build.Set(noseControl, "m_Guide", Build.Ui("NoseGuide", nose, 0, -20, 60, 30));
            Build.Set(noseControl, "m_TrayPrefab", trayPrefab);
            // The strip pastes at (-21, 312) in its parent, which puts it on the nose.
            GameObject noseRoot = Holder("NoseRoot", nose);
            ((RectTransform)noseRoot.transform).anchoredPosition = new Vector2(21, -332);
            // Tool offsets add to NoseRoot's: 21 + 539 = 560 and -332 + 582 = 250. The button
            // therefore lands at (560, 250) in canvas space, at the top of the right column.
            Tool<SpaNosestripButton>("Nosestrip", noseRoot, 539, 582, drag, SpaCategory.Nosestrip);
            Tool<SpaPouchButton>("Pouch", Plant("Plant_Pouch", tray).gameObject, 560, 110, drag, SpaCategory.Pouch);
            Tool<SpaConcealerButton>("Concealer", Plant("Plant_Concealer", tray).gameObject, 560, -30, drag, SpaCategory.Concealer);
            Tool<SpaPerfumeButton>("Perfume", Plant("Plant_Perfume", tray).gameObject, 560, -170, drag, SpaCategory.Perfume);
        }

        [Prefab("spa/SpaTray")]
        static GameObject Tray(string name)
        {
            GameObject root = Build.Prefab(name, true);
            Transform[] slots = { Build.Ui("Slot0", root, -60, 0, 80, 80).transform, Build.Ui("Slot1", root, 60, 0, 80, 80).transform };
            root.AddComponent<Image>();
            SpaTrayView view = root.AddComponent<SpaTrayView>();
            // The tray starts and ends at the same point, 300 units below its target at y -300;
            // its two icon slots are 120 apart.
            Build.Set(view, "m_StartPos", new Vector3(0, -600, 0));
            Build.Set(view, "m_TartetPos", new Vector3(0, -300, 0));
            Build.Set(view, "m_EndPos", new Vector3(0, -600, 0));
            Build.Set(view, "m_IconPosTranses", slots);
            return root;
        }

        // A tool: its icon with the tip (IconPos) it paints at, its shadow, and what each kind reads.
        static T Tool<T>(string name, GameObject parent, float x, float y, Transform drag, SpaCategory category) where T : SpaDragButton
        {
            T tool = Build.Ui<T>(name, parent, x, y, 100, 100);
            GameObject icon = Build.Ui("Icon", tool.gameObject, 0, 0, 100, 100);
            icon.GetComponent<Image>().raycastTarget = false;
            GameObject shadow = Build.Ui("Shadow", tool.gameObject, 0, -10, 100, 40);
            shadow.GetComponent<Image>().raycastTarget = false;
            Build.Set(tool, "m_Icon", icon.transform);
            Build.Set(tool, "m_DragRoot", drag);
            // IconPos is a plain 100x100 rect at the tool's centre, sized like the icon.
            Build.Set(tool, "m_IconPos", Holder("IconPos", tool.gameObject, 100, 100));
            // Steam is the one tool whose shadow field is not set, though its Shadow child is
            // still made.
            if (!(tool is SpaSteamButton))
                Build.Set(tool, "m_Shadow", shadow);
            // Steam and perfume get a hidden progress bar 60 above the icon, and the icon itself
            // serves as their particle position.
            if (tool is SpaSteamButton || tool is SpaPerfumeButton)
            {
                GameObject progress = Build.Ui("Progress", tool.gameObject, 0, 60, 100, 12);
                progress.SetActive(false);
                Build.Set(tool, "m_Progress", progress.GetComponent<Image>());
                Build.Set(tool, "m_ParticlePos", icon.transform);
            }
            if (tool is SpaSteamButton)
            {
                Build.Set(tool, "m_IconImage", icon.GetComponent<Image>());
                Build.Set(tool, "m_Spirte_Normal", Resources.Load<Sprite>("spa/steam_normal"));
                Build.Set(tool, "m_Spirte_Drag", Resources.Load<Sprite>("spa/steam_drag"));
            }
            // Only these painting kinds read the category. SpaCleanserButton covers both Cleanser
            // and Mask, and SpaPimpleButton covers both Pimple and PimpleSwab. The canvas mask
            // path uses the lower-cased category name, so SpaCategory.PimpleSwab loads
            // spa/spa_pimpleswab. Steam, perfume and nose strip tools ignore the category they are
            // passed.
            if (tool is SpaCleanserButton || tool is SpaPimpleButton || tool is SpaPouchButton || tool is SpaConcealerButton)
            {
                Build.Set(tool, "m_category", category);
                Build.Set(tool, "brushMask", Build.Blank("spa_brush", 31));
                Build.Set(tool, "canvasMask", Resources.Load<Texture2D>("spa/spa_" + category.ToString().ToLower()));
            }
            if (tool is SpaConcealerButton)
                Build.Set(tool, "m_Particle", Particles("Particle", tool.gameObject, true));
            return tool;
        }

        static SpaPlantControl Plant(string name, GameObject parent)
        {
            return Holder(name, parent).AddComponent<SpaPlantControl>();
        }

        // A plain rect (no Image, takes no touches), by default the size of the canvas.
        static GameObject Holder(string name, GameObject parent, float w = 1366, float h = 768)
        {
            // A new RectTransform has both anchors at (0.5, 0.5), so sizeDelta is the rect's real
            // size. SetParent with false keeps the local position at zero, which centres the rect
            // on its parent.
            GameObject go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent.transform, false);
            ((RectTransform)go.transform).sizeDelta = new Vector2(w, h);
            return go;
        }

        static ParticleSystem Particles(string name, GameObject parent, bool loop)
        {
            ParticleSystem ps = Build.Go(name, parent, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
            // main is a proxy struct, so these writes reach the system; with playOnAwake off,
            // nothing plays until something starts it.
            var main = ps.main;
            main.playOnAwake = false;
            main.loop = loop;
            return ps;
        }
    }
}
