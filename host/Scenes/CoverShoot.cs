/*
 * Builds the cover shoot scene and its two popups in code. The main camera goes under the
 * GameCoverShootSceneManager object and carries a CSCameraControl with three positions and three
 * angles, paired by index. The canvas holds the cover overlay, the talk bubble, one
 * CoverShootPhotoView per entry of Ids, the flash effect, the shutter and back buttons and a white
 * flash layer; the manager is then given the talk, the white layer, the effect, the shutter and
 * the background object. The start and result popups loop over the same Ids, so every slot, start
 * item and result item pairs with one CoverPhotoID in the same order.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    // The cover shoot: camera rig, cover background, shutter, three photo slots; the popups to choose
    // a cover and to pick the result.
    public static class CoverShootScene
    {
        /// <summary>
        /// This order numbers everything built from it: Photo_01, Cover_01 and Result_01 all carry
        /// CS_Cover_01, and so on for the second and third entries.
        /// </summary>
        static readonly CoverPhotoID[] Ids = { CoverPhotoID.CS_Cover_01, CoverPhotoID.CS_Cover_02, CoverPhotoID.CS_Cover_03 };

        [Scene("CoverShoot")]
        static void CoverShoot()
        {
            GameObject canvas;
            Camera ui = Build.UICamera(out canvas).GetComponent<Camera>();
            GameObject scene = Build.Go("CoverShoot", (Transform)null, typeof(GameCoverShootSceneManager));
            Camera cam = Build.MainCamera(new Vector3(0, 1, -8));
            // With false, the position set above is kept as a local position under the scene
            // object rather than as a world position.
            cam.transform.SetParent(scene.transform, false);
            CSCameraControl rig = cam.gameObject.AddComponent<CSCameraControl>();
            // The two arrays pair by index. View 0 is the start position with a zero angle, view 1
            // is (0.4, 1.2, -6) with angle (5, -4, 0), and view 2 is (-0.3, 1.5, -4.5) with angle
            // (10, 3, 0).
            Build.Set(rig, "m_CameraPos", new[] { new Vector3(0, 1, -8), new Vector3(0.4f, 1.2f, -6), new Vector3(-0.3f, 1.5f, -4.5f) });
            Build.Set(rig, "m_CameraAngel", new[] { Vector3.zero, new Vector3(5, -4, 0), new Vector3(10, 3, 0) });
            // The background sits at z 3, 11 units in front of the camera's start at z -8. The
            // same renderer goes to the cover control as m_BgMeshRenderer, and its object goes to
            // the manager as m_3DScene.
            MeshRenderer bg = Build.Go("Background", scene, new Vector3(0, 1, 3), typeof(MeshRenderer)).GetComponent<MeshRenderer>();

            GameObject root = Build.Canvas("CoverShootUI", scene, ui);
            CSCoverControl cover = Build.Ui<CSCoverControl>("Cover", root, 0, 0, 1366, 768);
            // The cover spans the whole 1366x768 canvas, so with raycasts off it catches no touch
            // anywhere on the screen.
            cover.GetComponent<Image>().raycastTarget = false;
            Build.Set(cover, "m_PhotoCoverArray", new[] { Resources.Load<Sprite>("cover_shoot_01"), Resources.Load<Sprite>("cover_shoot_02"), Resources.Load<Sprite>("cover_shoot_03") });
            Build.Set(cover, "m_Nomal_Bg", Deco("NormalBg", cover.gameObject, 0, 0, 1366, 768));
            GameObject selected = Deco("SelectedCover", cover.gameObject, 0, 0, 1366, 768);
            // SelectedCover starts hidden while NormalBg stays shown. Both are full-screen and,
            // being made by Deco, take no touches.
            selected.SetActive(false);
            Build.Set(cover, "m_SelectedCover", selected.GetComponent<Image>());
            Build.Set(cover, "m_BgMeshRenderer", bg);

            CSTalkControl talk = Build.Ui<CSTalkControl>("Talk", root, -400, -300, 400, 150);
            Build.Set(talk, "m_Talk", Deco("Bubble", talk.gameObject, 0, 0, 400, 150));
            // The bubble rests at y -300, and -600 is passed as the hide y, 300 units lower.
            Build.Set(talk, "m_HidePose_Y", -600f);
            Build.Set(talk, "m_ShowTime", 1.5f);
            for (int i = 0; i < Ids.Length; i++)
            {
                // The slots stack at x 560 with y = 220 - i * 220, which gives 220, 0 and -220.
                // Each is 200x150, and its frame is 210x160, so the frame reaches 5 units past the
                // slot on every side.
                CoverShootPhotoView view = Build.Ui<CoverShootPhotoView>("Photo_0" + (i + 1), root, 560, 220 - i * 220, 200, 150);
                Build.Set(view, "m_PhotoID", Ids[i]);
                GameObject frame = Build.Ui("Selected", view.gameObject, 0, 0, 210, 160);
                frame.SetActive(false);
                Build.Set(view, "m_Selected", frame);
                // The photo is created after the frame, so it draws over it. Both start hidden.
                GameObject photo = Build.Ui("Photo", view.gameObject, 0, 0, 200, 150);
                photo.SetActive(false);
                Build.Set(view, "m_Photo", photo.GetComponent<Image>());
                Build.Go("Effect", view.gameObject, typeof(ParticleSystem));
            }
            GameObject effect = Build.Ui("CameraEffect", root, 0, 0, 300, 300);
            effect.GetComponent<Image>().raycastTarget = false;
            GameObject shot = Build.Button<CCButton>("Btn_Shot", root, GameButtonID.Photo_Photoshot, 0, -300, 140, 140).gameObject;
            Build.Button<CCButton>("Btn_Back", root, GameButtonID.Scene_Back, -610, 320);
            // CameraWhite is the last child built on this canvas, so it draws over the rest. It
            // starts with alpha 0 and, made by Deco, takes no touches.
            GameObject white = Deco("CameraWhite", root, 0, 0, 1366, 768);
            white.GetComponent<Image>().color = new Color(1, 1, 1, 0);

            GameCoverShootSceneManager manager = scene.GetComponent<GameCoverShootSceneManager>();
            Build.Set(manager, "m_Talk", talk);
            Build.Set(manager, "m_Camera_White", white.transform);
            Build.Set(manager, "m_CameraEffect", effect);
            Build.Set(manager, "m_ShotButton", shot);
            Build.Set(manager, "m_3DScene", bg.gameObject);
        }

        [Prefab("cover_start")]
        static GameObject Start(string name)
        {
            GameObject root = Build.Popup(name);
            CSStartPopup popup = root.AddComponent<CSStartPopup>();
            for (int i = 0; i < Ids.Length; i++)
            {
                // All three items share position (0, 0) and size 300x420, so they overlap. The
                // loop index gives both the object name and the popup field name, m_CoverBG_01 to
                // m_CoverBG_03.
                CSStartItem item = Build.Ui<CSStartItem>("Cover_0" + (i + 1), root, 0, 0, 300, 420);
                Build.Set(item, "m_PhotoID", Ids[i]);
                Build.Go("Effect", item.gameObject, typeof(ParticleSystem));
                Build.Set(popup, "m_CoverBG_0" + (i + 1), item.gameObject);
            }
            Build.Set(popup, "m_Character", Deco("Character", root, -500, -200, 200, 400));
            // The talk image is nested at local (0, 0) inside a TalkRoot placed at (-300, -250).
            // Only the inner image is passed as m_Talk.
            Build.Set(popup, "m_Talk", Deco("Talk", Deco("TalkRoot", root, -300, -250, 400, 150), 0, 0, 400, 150));
            Build.Set(popup, "m_Bottom", Deco("Bottom", root, 0, -330, 1366, 100));
            Build.Button<CCButton>("Btn_Back", root, GameButtonID.Scene_Back, -610, 320);
            return root;
        }

        [Prefab("cover_result")]
        static GameObject Result(string name)
        {
            GameObject root = Build.Popup(name);
            GameObject low = Build.Go("Root_Low", root);
            // The result items all go under Root_Low; Root_High gets no children here and is
            // passed over empty.
            GameObject high = Build.Go("Root_High", root);
            for (int i = 0; i < Ids.Length; i++)
            {
                // x = -420 + i * 420 gives -420, 0 and 420: a row of three 360x270 items centred
                // on the screen.
                CSResultItem item = Build.Ui<CSResultItem>("Result_0" + (i + 1), low, -420 + i * 420, 0, 360, 270);
                Build.Set(item, "m_PhotoID", Ids[i]);
                // Normal is 370x280, Selected 380x290 and Photo 360x270. Photo is created last, so
                // it draws over both frames, and Selected starts hidden.
                Build.Set(item, "m_Normal", Build.Ui("Normal", item.gameObject, 0, 0, 370, 280));
                GameObject frame = Build.Ui("Selected", item.gameObject, 0, 0, 380, 290);
                frame.SetActive(false);
                Build.Set(item, "m_Selected", frame);
                Build.Set(item, "m_Photo", Build.Ui("Photo", item.gameObject, 0, 0, 360, 270).GetComponent<Image>());
            }
            CSResultPopup popup = root.AddComponent<CSResultPopup>();
            // These four fields are assigned directly, while the remaining ones go through
            // Build.Set by name.
            popup.m_Character = Deco("Character", root, -560, -200, 200, 400);
            popup.mPeopleTalk = Deco("PeopleTalk", root, -350, -250, 400, 150);
            popup.mBtnOk = Build.Button<SceneNextButton>("Btn_OK", root, GameButtonID.CS_Result_OK, 0, -300, 200, 100);
            popup.mBtnSave = Build.Button<CCButton>("Btn_Save", root, GameButtonID.CS_Result_Save, -250, -300, 200, 100).gameObject;
            Build.Set(popup, "m_SceneNext", Build.Button<SceneNextButton>("Btn_Next", root, GameButtonID.Scene_Next, 250, -300, 200, 100));
            Build.Set(popup, "m_BtnClose", Build.Button<CCButton>("Btn_Close", root, GameButtonID.CS_Result_Close, 610, 320).gameObject);
            Build.Set(popup, "m_Root_Low", low.transform);
            Build.Set(popup, "m_Root_High", high.transform);
            return root;
        }

        // A picture that takes no touches.
        static GameObject Deco(string name, GameObject parent, float x, float y, float w, float h)
        {
            // Every decoration in this file comes through here. It relies on Build.Ui having given
            // the object an Image.
            GameObject go = Build.Ui(name, parent, x, y, w, h);
            go.GetComponent<Image>().raycastTarget = false;
            return go;
        }
    }
}
