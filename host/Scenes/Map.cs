/*
 * Builds the map scene and three of its popups. The Map builder makes the cameras, a
 * MapSceneManager and its canvas, lays nine house buttons on a grid with a dimming mask over them,
 * adds the corner buttons and a shelf display, then hands the manager each of these parts through
 * Build.Set. Each popup builder starts from Build.Popup(name), adds its buttons, and attaches its
 * view component last before returning the root.
 */
using RenreRia.EmbeddedAdvertising;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    // The map with its houses, corner UI and guide mask, and the popups it shows.
    public static class MapScene
    {
        /// <summary>
        /// A house's index in this array sets its slot on the map, so reordering the array moves
        /// houses; index 8 is the one placed alone.
        /// </summary>
        static readonly GameSceneID[] Houses =
        {
            GameSceneID.GownDesign, GameSceneID.Dress_Bride, GameSceneID.Dress_Groom, GameSceneID.Cakedesign,
            GameSceneID.HairSalon, GameSceneID.Spa, GameSceneID.MakeUp, GameSceneID.CoverShoot, GameSceneID.WeddingCeremony,
        };

        [Scene("Map")]
        static void Map()
        {
            GameObject canvas;
            Camera ui = Build.UICamera(out canvas).GetComponent<Camera>();
            Build.MainCamera(new Vector3(0, 1, -8));
            GameObject scene = Build.Go("Map", (Transform)null, typeof(MapSceneManager));
            MapSceneManager manager = scene.GetComponent<MapSceneManager>();
            GameObject mapUi = Build.Canvas("MapUI", scene, ui);

            GameObject map = Build.Ui("MapParent", mapUi, 0, 0, 1366, 768);
            for (int i = 0; i < Houses.Length; i++)
            {
                // Indices 0-3 and 4-7 both run x through -450, -150, 150 and 450, and index 8 sits
                // centred below them. For i = 5: x = -450 + 1 * 300 = -150, y = -50.
                float x = i == 8 ? 0 : -450 + (i % 4) * 300;
                float y = i == 8 ? -250 : (i < 4 ? 180 : -50);
                MapHouseButton house = Build.Button<MapHouseButton>("House_" + Houses[i], map, GameButtonID.Map_EnterHome, x, y, 160, 140);
                house.sceneId = Houses[i];
            }
            // The mask is built after the houses, so as a later sibling it draws over them and
            // darkens the whole 1366x768 map at half alpha.
            GameObject mask = Build.Ui("FirstProcessMask", map, 0, 0, 1366, 768);
            mask.GetComponent<Image>().color = new Color(0, 0, 0, 0.5f);

            GameObject topLeft = Build.Ui("TopLeft", mapUi, -600, 320);
            GameObject book = Build.Button<CCButton>("Btn_WeddingBook", topLeft, GameButtonID.WeddingBook).gameObject;
            GameObject icon = Build.Ui("WeddingBookIcon", book, 0, 0, 90, 90);
            icon.SetActive(false);

            GameObject topRight = Build.Ui("TopRight", mapUi, 560, 320, 220, 100);
            Build.Button<CCButton>("Btn_Store", topRight, GameButtonID.GoStore, -55);
            SoundButtonView sound = Build.Ui<SoundButtonView>("Btn_Sound", topRight, 55);
            Build.Set(sound, "m_OnObject", Build.Ui("SoundOn", sound.gameObject));
            Build.Set(sound, "m_OffObject", Build.Ui("SoundOff", sound.gameObject));

            GameObject bottomLeft = Build.Ui("BottomLeft", mapUi, -600, -320);
            Build.Button<CCButton>("Btn_FaceMorph", bottomLeft, GameButtonID.FaceMorph);

            // This object is built by hand rather than through Build.Ui. It is parented before
            // localPosition is set, so the (600, -320) offset is relative to the MapUI canvas.
            GameObject moreApp = new GameObject("MoreApp", typeof(RectTransform));
            moreApp.transform.SetParent(mapUi.transform, false);
            moreApp.transform.localPosition = new Vector3(600, -320, 0);
            moreApp.AddComponent<RawImage>();
            moreApp.AddComponent<TallenorAppShelfFadeDisplay>();

            Build.Set(manager, "mMapParent", map);
            // The manager's m_FaceMorphIcon is the hidden icon under the wedding book button.
            Build.Set(manager, "m_FaceMorphIcon", icon.GetComponent<Image>());
            Build.Set(manager, "m_MoreApp", moreApp);
            Build.Set(manager, "m_TopLeft", topLeft);
            Build.Set(manager, "m_TopRight", topRight);
            Build.Set(manager, "m_BottomLeft", bottomLeft);
            Build.Set(manager, "m_FirstProcessMask", mask);
        }

        [Prefab("WeddingBookPopup")]
        static GameObject WeddingBook(string name)
        {
            GameObject root = Build.Popup(name);
            for (int i = 0; i < 9; i++)
            {
                GameButtonID id = GameButtonID.WeddingBook_BrideDress + i;
                // Ids run on from WeddingBook_BrideDress. Dropping the first 12 characters removes
                // the "WeddingBook_" prefix, so the first page is Book_BrideDress. The pages form
                // a 3x3 grid: i = 4 gives x 0, y 0.
                CCButton page = Build.Button<CCButton>("Book_" + id.ToString().Substring(12), root, id, -400 + (i % 3) * 400, 220 - (i / 3) * 220, 185, 185);
                // MainModule is a proxy struct, so setting playOnAwake on this copy still changes
                // the particle system, and the effect stays still until it is started.
                ParticleSystem.MainModule effect = Build.Go("Effect", page.gameObject, typeof(ParticleSystem)).GetComponent<ParticleSystem>().main;
                effect.playOnAwake = false;
            }
            Build.Button<CCButton>("Btn_Close", root, GameButtonID.Popup_Close, 600, 320);
            root.AddComponent<WeddingBookPopup>();
            return root;
        }

        [Prefab("DailyGiftCard")]
        static GameObject DailyGift(string name)
        {
            GameObject root = Build.Popup(name);
            Build.Button<CCButton>("Btn_Gift", root, GameButtonID.Popup_Sure, 0, -150, 300, 120);
            Build.Button<CCButton>("Btn_Close", root, GameButtonID.Popup_Close, 400, 250);
            root.AddComponent<DailyGiftPopupView>();
            return root;
        }

        [Prefab("RateUsPopup")]
        static GameObject RateUs(string name)
        {
            GameObject root = Build.Popup(name);
            Build.Button<CCButton>("Btn_Close", root, GameButtonID.Popup_Close, 400, 250);
            root.AddComponent<CCPopupView>();
            return root;
        }
    }
}
