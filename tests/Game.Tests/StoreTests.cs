/*
 * Tests store prices, scene locks and purchases through HostSession. Pay grants a product
 * directly, and Output and the text Run returns carry log lines such as billing, rewarded-video
 * and warning messages, which the tests match. Price reads an item's Price child text. AtMap
 * clears lock show times and WeddingBookPopup.HadSceneFinished, saves the daily lock time and
 * marks all three guide steps before tapping Start. GameData.TestMode is static and is reset in
 * finally.
 */
using System.IO;
using System.Threading;
using Host;
using TabTale;
using TabTale.Plugins.Ads;
using TabTale.Zenmenia;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class StoreTests
    {
        private static string Price(string item)
        {
            // Reads the Text on the child named Price under the item path, which is where the
            // store panels print billing prices or "Unlocked".
            return GameHost.Find(item + "/Price").GetComponent<Text>().text;
        }

        // Boots into the map past the first guide and its popups, with the daily free ceremony used up.
        private static HostSession AtMap()
        {
            var s = new HostSession();
            // All lock state is set before Start, so the map is built with it already in place.
            SceneLockManager.ClearShowTime();
            WeddingBookPopup.HadSceneFinished = false;
            DailySceneLockData.Instance.SaveTime();
            for (int i = 1; i <= 3; i++)
                GameData.Instance.recordStateModel.SetData("first_guide_step_00" + i + "_finished", true);
            s.Run("tap Start", "wait 2");
            return s;
        }

        [Fact]
        public void ALockedSceneShowsItsLockThenTheMiniStoreOnceAndBackLeavesForTheMap()
        {
            using var s = new HostSession();
            SceneLockManager.ClearShowTime();
            // SaveTime starts the daily lock, so on entry the countdown reads 23:59 followed by
            // two digits of seconds.
            DailySceneLockData.Instance.SaveTime();
            GameMainController.EnterScene(GameSceneID.WeddingCeremony);
            s.Run("wait 1.2");
            Assert.Equal(GameSceneID.WeddingCeremony, GameData.Instance.CurSceneID);
            string left = GameHost.Find("Panel_SceneLock/TimeCountDown/Text").GetComponent<Text>().text;
            Assert.Matches(@"^23:59:\d\d$", left);
            // One more second replaces the lock panel with the mini store showing the ceremony
            // item; after the store closes, the lock panel is expected back.
            s.Run("wait 1");
            Assert.Null(GameHost.Find("Panel_SceneLock"));
            Assert.NotNull(GameHost.Find("Panel_MiniStore/Item_WeddingCeremony"));
            s.Run("tap Btn_Close", "wait 3");
            Assert.Null(GameHost.Find("Panel_MiniStore"));
            // Thread.Sleep lets a real second pass before the next frames. Equal-width HH:MM:SS
            // strings sort by time under ordinal comparison, so a smaller string means the
            // countdown went down; for example, 23:59:58 sorts before 23:59:59.
            Thread.Sleep(1100);
            s.Run("wait 1");
            Assert.True(string.CompareOrdinal(GameHost.Find("Panel_SceneLock/TimeCountDown/Text").GetComponent<Text>().text, left) < 0);
            s.Run("back", "wait 2");
            Assert.Equal(GameSceneID.Map, GameData.Instance.CurSceneID);
        }

        [Fact]
        public void StoresShowBillingPricesAndAnUnpaidPurchaseGrantsNothing()
        {
            using var s = AtMap();
            s.Run("tap Btn_Store", "wait 1");
            // Store prices come from billing as US$1.99. Tapping the Spa item and Restore logs a
            // restore but leaves the price and the lock unchanged, since nothing was paid.
            Assert.Equal("US$1.99", Price("Item_Spa"));
            string bought = s.Run("tap Item_Spa", "tap Btn_Restore");
            Assert.Contains("Billing: restore", bought);
            Assert.Equal("US$1.99", Price("Item_Spa"));
            Assert.True(StoreData.Instance.IsSceneLocked(GameSceneID.Spa));
            s.Run("tap Btn_Close", "wait 1");

            GameMainController.EnterScene(GameSceneID.CoverShoot);
            // Opening and closing the main store inside CoverShoot leaves the lock up and
            // cover_start absent. After Pay, the mini store shows "Unlocked" and closing it
            // removes the lock.
            s.Run("wait 2.5", "tap Btn_MainStore", "wait 1", "tap Btn_Close", "wait 1");
            Assert.NotNull(GameHost.Find("Panel_SceneLock"));
            Assert.Null(GameHost.Find("cover_start"));

            HostSession.Pay(GameProductID.CoverShoot);
            s.Run("tap Btn_MiniStore", "wait 1");
            Assert.Equal("Unlocked", Price("Item_CoverShoot"));
            s.Run("tap Btn_Close", "wait 1");
            Assert.Null(GameHost.Find("Panel_SceneLock"));
            Assert.NotNull(GameHost.Find("cover_start"));
        }

        [Fact]
        public void FullVersionOrAllSixOwnEverything()
        {
            string data;
            using (var s = new HostSession())
            {
                data = s.DataPath;
                StoreData store = StoreData.Instance;
                DailySceneLockData.Instance.SaveTime();
                // After SaveTime these four scenes are locked. An unknown product id 999 yields an
                // empty key and logs a line saying so.
                foreach (GameSceneID id in new[] { GameSceneID.HairSalon, GameSceneID.Spa, GameSceneID.CoverShoot, GameSceneID.WeddingCeremony })
                    Assert.True(store.IsSceneLocked(id));
                Assert.Equal("", store.GetProductKey((GameProductID)999));
                Assert.Contains("999 is exist in StoreData", s.Output);

                // Paying the four scenes plus AllItems is not enough for FullVersion to count as
                // purchased; adding NoAds is.
                foreach (GameProductID id in new[] { GameProductID.HairSalon, GameProductID.CoverShoot, GameProductID.Spa, GameProductID.WeddingCeremony, GameProductID.AllItems })
                    HostSession.Pay(id);
                Assert.False(store.IsPurchased(GameProductID.FullVersion));
                HostSession.Pay(GameProductID.NoAds);
                Assert.True(store.IsPurchased(GameProductID.FullVersion));
            }
            // A second session on the same DataPath still sees FullVersion, with Spa and dress_002
            // unlocked. A separate fresh session that pays only FullVersion unlocks HairSalon and
            // its comb_001.
            using (var s = new HostSession(data))
            {
                Assert.True(StoreData.Instance.IsPurchased(GameProductID.FullVersion));
                Assert.False(StoreData.Instance.IsSceneLocked(GameSceneID.Spa));
                Assert.False(StoreData.Instance.IsItemLocked(GameProductID.AllItems, "dress_002"));
            }
            using (var s = new HostSession())
            {
                HostSession.Pay(GameProductID.FullVersion);
                Assert.False(StoreData.Instance.IsSceneLocked(GameSceneID.HairSalon));
                Assert.False(StoreData.Instance.IsItemLocked(GameProductID.HairSalon, "comb_001"));
            }
        }

        [Fact]
        public void AVideoLockedItemOffersTheVideoAndStaysLockedUntilOneIsWatched()
        {
            using var s = new HostSession();
            GameMainController.EnterScene(GameSceneID.Dress_Groom);
            s.Run("wait 2");
            // Tapping a video-locked groom hair logs that its video was not watched and keeps the
            // lock badge. After WatchNextVideo, the next tap unlocks Bridgeroom_Hair_3 and removes
            // the badge.
            Assert.Contains("RewardedVideo: Bridgeroom_Hair_3 not watched", s.Run("tap bridegroom_hair_003_color_002"));
            Assert.NotNull(GameHost.Find("bridegroom_hair_003_color_002/dress_button_state"));
            HostSession.Get<RewardedVideoService>().WatchNextVideo();
            s.Run("tap bridegroom_hair_003_color_002");
            Assert.False(StoreData.Instance.IsItemLocked(GameProductID.AllItems, "Bridgeroom_Hair_3"));
            Assert.Null(GameHost.Find("bridegroom_hair_003_color_002/dress_button_state"));
        }

        [Fact]
        public void TestModeIsOffAndOnlyATestTurnsItOn()
        {
            using var s = new HostSession();
            // TestMode starts off, and the main store then has no God or Reset buttons.
            Assert.False(GameData.TestMode);
            GameMainController.Instance.ShowPopup("Panel_MainStore");
            s.Run("wait 1");
            Assert.Null(GameHost.Find("Btn_God"));
            Assert.Null(GameHost.Find("Btn_Reset"));
            s.Run("tap Btn_Close", "wait 1");

            // TestMode is static, so the finally block sets it back to false for later tests.
            GameData.TestMode = true;
            try
            {
                GameMainController.Instance.ShowPopup("Panel_MainStore");
                // Btn_God unlocks everything, which shows as "Unlocked" prices and the "Ads
                // Removed" name. Btn_Reset then deletes DB/game.db under persistentDataPath and
                // logs a restart message.
                s.Run("wait 1", "tap Btn_God");
                Assert.Equal("Unlocked", Price("Item_Spa"));
                Assert.Equal("Ads Removed", GameHost.Find("Item_NoAds/Name").GetComponent<Text>().text);
                Assert.False(StoreData.Instance.IsSceneLocked(GameSceneID.Spa));
                s.Run("tap Btn_Reset");
                Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "DB", "game.db")));
                Assert.Contains("please restart the game", s.Output);
            }
            finally
            {
                GameData.TestMode = false;
            }
        }

        [Fact]
        public void StoreItemTestShowsTheBillingPriceAndGrantsWhatItIsHanded()
        {
            using var s = new HostSession();
            // The views are built by hand, and Build.Set assigns their fields by name string, so
            // these strings must match the StoreItemTest field names.
            StoreItemTest view = new GameObject("StoreItemTest").AddComponent<StoreItemTest>();
            Text price = new GameObject("Price").AddComponent<Text>();
            Build.Set(view, "price", price);
            Build.Set(view, "m_StoreItemID", GameProductID.Spa);
            StoreItemTest noAds = new GameObject("NoAds").AddComponent<StoreItemTest>();
            Text noAdsPrice = new GameObject("Price").AddComponent<Text>();
            Build.Set(noAds, "price", noAdsPrice);
            Build.Set(noAds, "Name", new GameObject("Name").AddComponent<Text>());
            Build.Set(noAds, "m_StoreItemID", GameProductID.NoAds);
            // After one second both views show "US$ 1.99" with a space, unlike the store panels'
            // "US$1.99", and the NoAds price object stays active.
            s.Run("wait 1");
            Assert.Equal("US$ 1.99", price.text);
            Assert.True(noAdsPrice.gameObject.activeSelf);
            Assert.Equal("US$ 1.99", noAdsPrice.text);
            // OnPurchase with the CoverShoot item leaves Spa locked. Only the Spa item unlocks it
            // and sets the price text to "Unlocked".
            view.OnPurchase(HostSession.Get<ItemConfigModel>().GetItem(StoreData.Instance.GetProductKey(GameProductID.CoverShoot)));
            Assert.True(StoreData.Instance.IsSceneLocked(GameSceneID.Spa));
            view.OnPurchase(HostSession.Get<ItemConfigModel>().GetItem(StoreData.Instance.GetProductKey(GameProductID.Spa)));
            Assert.False(StoreData.Instance.IsSceneLocked(GameSceneID.Spa));
            Assert.Equal("Unlocked", price.text);
        }
    }
}
