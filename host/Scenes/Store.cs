/*
 * Builds the three store popups on Build.Popup roots. SceneLock and MainStore add their buttons
 * first and then a manager that is handed the pieces it drives. MiniStore adds its manager first
 * and feeds it product buttons as they are made. Product makes every product tile, each with a
 * StoreItemButton that carries its price label, an optional name label and its product id.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    // The store popups: scene lock, main store and mini store, with their product buttons.
    public static class StoreScene
    {
        [Prefab("Panel_SceneLock")]
        static GameObject SceneLock(string name)
        {
            GameObject root = Build.Popup(name);
            GameObject back = Build.Button<CCButton>("Btn_Back", root, GameButtonID.Scene_Back, -560, 300).gameObject;
            GameObject countDown = Build.Ui("TimeCountDown", root, 0, 120, 300, 80);
            Build.Label("Text", countDown);
            Build.Button<CCButton>("Btn_MiniStore", root, GameButtonID.Store_Ministore, 0, -150, 300, 120);
            // The manager gets the back button and the whole countdown object, not the Text label
            // inside it.
            SceneLockManager manager = root.AddComponent<SceneLockManager>();
            Build.Set(manager, "m_BackButton", back.GetComponent<CCButton>());
            Build.Set(manager, "m_TimeCountDown", countDown);
            return root;
        }

        [Prefab("Panel_MainStore")]
        static GameObject MainStore(string name)
        {
            GameObject root = Build.Popup(name);
            GameObject corner = Build.Go("PosLeftBottom", root);
            corner.transform.localPosition = new Vector3(-600, -300, 0);
            GameObject restoreHint = Build.Go("RestoreHint", root);
            // Layout follows array order. The first four tiles fill the top row at y 150, from x
            // -450 to 450 in steps of 300, and the last three sit at y -50 starting at x -450.
            GameProductID[] products =
            {
                GameProductID.FullVersion, GameProductID.HairSalon, GameProductID.CoverShoot, GameProductID.WeddingCeremony,
                GameProductID.Spa, GameProductID.AllItems, GameProductID.NoAds,
            };
            GameObject noAds = null;
            for (int i = 0; i < products.Length; i++)
                noAds = Product(root, products[i], -450 + (i % 4) * 300, i < 4 ? 150 : -50, products[i] == GameProductID.NoAds);
            Build.Button<CCButton>("Btn_Close", root, GameButtonID.Popup_Close, 600, 320);
            Build.Button<CCButton>("Btn_Restore", root, GameButtonID.Store_Restore, -450, -300).gameObject.AddComponent<RestoreButtonView>();
            Build.Button<CCButton>("Btn_God", root, GameButtonID.Store_God, 300, -300);
            Build.Button<CCButton>("Btn_Reset", root, GameButtonID.Store_Reset, 450, -300);
            MainStoreManager manager = root.AddComponent<MainStoreManager>();
            // m_RestoreBtn receives the empty RestoreHint object, while the Btn_Restore button
            // carries a RestoreButtonView.
            Build.Set(manager, "m_RestoreBtn", restoreHint);
            Build.Set(manager, "m_RemoveAdsBtn", noAds);
            Build.Set(manager, "m_PosLeftBottom", corner);
            return root;
        }

        [Prefab("Panel_MiniStore")]
        static GameObject MiniStore(string name)
        {
            GameObject root = Build.Popup(name);
            MiniStoreManager manager = root.AddComponent<MiniStoreManager>();
            // All five tiles are centred at (0, 0) and overlap; each goes to its own manager
            // field.
            Build.Set(manager, "m_ItemAllitems", Product(root, GameProductID.AllItems, 0, 0));
            Build.Set(manager, "m_HairSalon", Product(root, GameProductID.HairSalon, 0, 0));
            Build.Set(manager, "m_Spa", Product(root, GameProductID.Spa, 0, 0));
            Build.Set(manager, "m_CoverShoot", Product(root, GameProductID.CoverShoot, 0, 0));
            Build.Set(manager, "m_Ceremory", Product(root, GameProductID.WeddingCeremony, 0, 0));
            Build.Button<CCButton>("Btn_Close", root, GameButtonID.Popup_Close, 450, 250);
            Build.Button<CCButton>("Btn_MainStore", root, GameButtonID.Store_Gostore, 0, -250, 300, 100);
            return root;
        }

        // A product button "Item_<product>" with its price label (and a name label for no-ads).
        static GameObject Product(GameObject parent, GameProductID id, float x, float y, bool named = false)
        {
            // The name comes from the enum's ToString, e.g. Item_AllItems. Tiles are 250x160, with
            // the price 50 below centre.
            GameObject go = Build.Ui("Item_" + id, parent, x, y, 250, 160);
            Text price = Build.Label("Price", go, 0, -50);
            Text label = named ? Build.Label("Name", go, 0, 40) : null;
            StoreItemButton button = go.AddComponent<StoreItemButton>();
            Build.Set(button, "price", price);
            // For unnamed products this passes null.
            Build.Set(button, "Name", label);
            Build.Set(button, "m_ProductID", id);
            return go;
        }
    }
}
