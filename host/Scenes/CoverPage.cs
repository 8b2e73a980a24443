/*
 * Builds the start-up scene, the cover-page scene and the guide-hand prefab in code; the Scene or
 * Prefab attribute on each method gives the name it answers to. CoverPage makes the UI camera and
 * its canvas, a main camera and a GameCoverPageManager object. It then passes that manager its
 * player parent, the transition image, the character camera and the clip set of the Start button,
 * which carries the Map scene id.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static class CoverPageScene
    {
        // The first scene: the game's start-up object, which loads the cover page.
        [Scene("Boot")]
        static void Boot()
        {
            Build.Go("GameApplication", (Transform)null, typeof(TabTale.GameApplication));
        }

        [Scene("CoverPage")]
        static void CoverPage()
        {
            GameObject canvas;
            // The canvas comes back through the out parameter. The transition image goes on that
            // canvas, while the cover UI gets its own canvas under the scene object on the same UI
            // camera.
            Camera ui = Build.UICamera(out canvas).GetComponent<Camera>();
            Camera cam = Build.MainCamera(new Vector3(0, 1, -8));
            GameObject scene = Build.Go("CoverPage", (Transform)null, typeof(GameCoverPageManager));
            GameCoverPageManager manager = scene.GetComponent<GameCoverPageManager>();
            Build.Set(manager, "mPlayerParent", Build.Go("Players", scene).transform);
            Build.Set(manager, "mSceneTransition", Build.Ui("SceneTransition", canvas, 0, 0, 1366, 768));
            Build.Set(manager, "m_CharacterCamera", cam);
            GameObject coverUi = Build.Canvas("CoverUI", scene, ui);
            DressChangeSceneButton start = Build.Ui<DressChangeSceneButton>("Start", coverUi, 0, -250, 300, 120);
            Build.Set(start, "sceneID", GameSceneID.Map);
            // The clip set named cover_start_button is built on the Start button's own object, so
            // the animation handed to the manager belongs to the button itself.
            Build.Set(manager, "m_StartBtnAnim", Build.Clips(start.gameObject, "cover_start_button"));
        }

        // The guide with its hand: a blank image that takes no touches.
        [Prefab("GuideHand")]
        static GameObject GuideHand(string name)
        {
            GameObject root = Build.Prefab(name, true);
            GameObject hand = Build.Ui("hand", root);
            hand.GetComponent<Image>().raycastTarget = false;
            Build.Set(root.AddComponent<CCGuideManager>(), "m_Hand", hand.transform);
            return root;
        }
    }
}
