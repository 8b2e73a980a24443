/*
 * Drives the map scene through a HostSession by tapping objects by name and then checking the
 * current scene ID, which objects exist, and the map transform. AtMap records first-guide steps in
 * the record state model before it taps Start, so the map is built with those steps already done.
 * EnterMap returns to the map from another scene. The tests share static state: GameData.Instance,
 * CCBehavior.FirstFlowFinished and CultureInfo.CurrentCulture. The culture is put back in a
 * finally block, and reopening a session's DataPath carries saved settings into a second session.
 */
using System.Globalization;
using System.IO;
using Host;
using TabTale.Zenmenia;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class MapTests
    {
        // Boots, records the guide steps already done, and taps Start into the map.
        static HostSession AtMap(int stepsDone, string dataPath = null, bool flowDone = false)
        {
            // The optional dataPath lets a test reopen an earlier session's DataPath;
            // SoundToggleIsKeptAcrossARestart uses this to check that a setting persists.
            var s = new HostSession(dataPath);
            // This helper only ever sets FirstFlowFinished and never clears it, and it sets it
            // before Start so the map sees it on its first build.
            if (flowDone)
                CCBehavior.FirstFlowFinished = true;
            // Keys are built as "first_guide_step_00" + i + "_finished" for i from 1 to stepsDone.
            // stepsDone 3 writes steps 001, 002 and 003, and 0 writes none. The two fixed zeros
            // give a three-digit suffix only while i is below 10.
            for (int i = 1; i <= stepsDone; i++)
                GameData.Instance.recordStateModel.SetData("first_guide_step_00" + i + "_finished", true);
            // Start is tapped only after the steps are recorded, and the two-second wait lets the
            // scene change land before the caller asserts on the map.
            s.Run("tap Start", "wait 2");
            return s;
        }

        /// <summary>
        /// Switches scenes directly through GameMainController rather than by a tap, then waits two
        /// seconds so the map and any popups it raises exist before lookups.
        /// </summary>
        static void EnterMap(HostSession s)
        {
            GameMainController.EnterScene(GameSceneID.Map);
            s.Run("wait 2");
        }

        /// <summary>
        /// Both properties look up their value again on every access, so they follow scene changes
        /// and rebuilt map objects between Run calls.
        /// </summary>
        static GameSceneID Scene => GameData.Instance.CurSceneID;

        static Transform Map => GameHost.Find("MapParent").transform;

        [Fact]
        public void FirstGuideLetsOnlyTheGownDesignHouseThrough()
        {
            // With no guide steps done, the hand pointer sits exactly on the GownDesign house and
            // the wedding book button does not exist yet.
            using var s = AtMap(0);
            Assert.Equal(GameSceneID.Map, Scene);
            Assert.Equal(GameHost.Find("House_GownDesign").transform.position, GameHost.Find("hand").transform.position);
            Assert.Null(GameHost.Find("Btn_WeddingBook"));
            // During step one, taps on the other houses leave the scene on the map.
            s.Run("tap House_Cakedesign", "tap House_WeddingCeremony", "wait 1");
            Assert.Equal(GameSceneID.Map, Scene);
            s.Run("tap House_GownDesign", "wait 0.1");
            // A tenth of a second after the GownDesign tap the map is already zoomed past 1.5x,
            // and the scene switch follows about a second later.
            Assert.True(Map.localScale.x > 1.5f);
            s.Run("wait 1");
            Assert.Equal(GameSceneID.GownDesign, Scene);
        }

        [Fact]
        public void GuideStepsTwoAndThreeGateTheGroomAndWeddingHouses()
        {
            // With step one recorded, the hand moves to the groom house and the GownDesign house
            // no longer leaves the map.
            using var s = AtMap(1);
            Assert.Equal(GameHost.Find("House_Dress_Groom").transform.position, GameHost.Find("hand").transform.position);
            s.Run("tap House_GownDesign", "wait 1");
            Assert.Equal(GameSceneID.Map, Scene);
            s.Run("tap House_Dress_Groom", "wait 1");
            Assert.Equal(GameSceneID.Dress_Groom, Scene);

            // Step two is marked finished by hand because the test returns from the groom scene
            // without playing it; EnterMap then rebuilds the map with step three pending.
            GameData.Instance.recordStateModel.SetData("first_guide_step_002_finished", true);
            EnterMap(s);
            Assert.Null(GameHost.Find("FirstProcessMask"));
            // In step three the cake house, face morph and wedding book taps must all leave the
            // scene on the map, with no book popup opened.
            s.Run("tap Btn_Close", "tap House_Cakedesign", "tap Btn_FaceMorph", "tap Btn_WeddingBook", "wait 1");
            Assert.Equal(GameSceneID.Map, Scene);
            Assert.Null(GameHost.Find("WeddingBookPopup"));
            s.Run("tap House_WeddingCeremony", "wait 1");
            Assert.Equal(GameSceneID.WeddingCeremony, Scene);
        }

        [Fact]
        public void AfterTheGuideEveryHouseEntersItsSceneAndTheMapZoomsOutOnReturn()
        {
            // With all three steps done the daily gift card shows, and its Btn_Gift leads straight
            // into the wedding ceremony.
            using var s = AtMap(3);
            Assert.NotNull(GameHost.Find("DailyGiftCard"));
            s.Run("tap Btn_Gift", "wait 1.5");
            Assert.Equal(GameSceneID.WeddingCeremony, Scene);

            // Leaving the first wedding finishes the first flow, so rate-us follows on the map once.
            EnterMap(s);
            // The gift card is not shown again on this return. The rate-us close button is
            // addressed by its path under RateUsPopup.
            Assert.Null(GameHost.Find("DailyGiftCard"));
            s.Run("tap RateUsPopup/Btn_Close", "wait 0.5");
            // Each of the eight houses is found as "House_" plus the enum name, so object names
            // must match GameSceneID names. RateUsPopup must stay absent after every return, which
            // proves it showed only once.
            foreach (var id in new[] { GameSceneID.GownDesign, GameSceneID.Dress_Bride, GameSceneID.Dress_Groom, GameSceneID.Cakedesign,
                GameSceneID.HairSalon, GameSceneID.Spa, GameSceneID.MakeUp, GameSceneID.CoverShoot })
            {
                s.Run("tap House_" + id, "wait 1");
                Assert.Equal(id, Scene);
                GameMainController.EnterScene(GameSceneID.Map);
                // After CoverShoot the wait is only 0.1 seconds, so the checks below see the map
                // mid zoom-out: scale above 1.6, x left of -500 and y above 80. After 1.5 seconds
                // more it is back at unit scale and zero position.
                s.Run(id == GameSceneID.CoverShoot ? "wait 0.1" : "wait 2");
                Assert.Null(GameHost.Find("RateUsPopup"));
            }
            Assert.True(Map.localScale.x > 1.6f && Map.localPosition.x < -500 && Map.localPosition.y > 80);
            s.Run("wait 1.5");
            Assert.Equal(Vector3.one, Map.localScale);
            Assert.Equal(Vector3.zero, Map.localPosition);

            // Returning from the scenes leaves a wedding book icon file at the Read path, and the
            // map's WeddingBookIcon image has a sprite.
            string icon = CharacterSnapshotControl.SnapShotPath(SnapshotPath.WeddingBookIcon, SnapShotPathModel.Read);
            Assert.True(File.Exists(icon));
            Assert.NotNull(GameHost.Find("WeddingBookIcon").GetComponent<Image>().sprite);
            s.Run("tap Btn_FaceMorph", "wait 0.5");
            Assert.Equal(GameSceneID.FaceMorph, Scene);
        }

        [Fact]
        public void RateUsFollowsTheDailyGiftOnceTheFirstWeddingIsDone()
        {
            // flowDone true marks the first flow finished before Start, so rate-us follows the
            // daily gift on this very first map visit. After both are closed, a fresh EnterMap
            // shows neither.
            using var t = AtMap(3, null, true);
            Assert.NotNull(GameHost.Find("DailyGiftCard"));
            t.Run("tap Btn_Close", "wait 0.5");
            Assert.Null(GameHost.Find("DailyGiftCard"));
            Assert.NotNull(GameHost.Find("RateUsPopup"));
            t.Run("tap Btn_Close", "wait 0.5");
            EnterMap(t);
            Assert.Null(GameHost.Find("DailyGiftCard"));
            Assert.Null(GameHost.Find("RateUsPopup"));
        }

        [Fact]
        public void AlbumShowsFinishedScenesAndEntersTheChosenOne()
        {
            using var s = AtMap(3);
            // Btn_Close dismisses the daily gift card that AtMap(3) shows, as the earlier tests
            // assert.
            s.Run("tap Btn_Close");
            string shot = CharacterSnapshotControl.SnapShotPath(SnapshotPath.WeddingBookIcon, SnapShotPathModel.Read);
            // Copying the wedding book icon into the Dress_Bride Write path gives the bride page a
            // picture without playing that scene.
            File.Copy(shot, CharacterSnapshotControl.WeddingBookSnapPath(GameSceneID.Dress_Bride, SnapShotPathModel.Write));
            s.Run("tap Btn_WeddingBook", "wait 1");
            Assert.NotNull(GameHost.Find("WeddingBookPopup"));
            Image bride = GameHost.Find("Book_BrideDress").GetComponent<Image>();
            Assert.NotNull(bride.sprite);
            // The loaded bride picture is sized 280 by 280. The cake page, with no file behind it,
            // has no sprite, yet tapping it still closes the album and enters Cakedesign.
            Assert.Equal(new Vector2(280, 280), bride.rectTransform.sizeDelta);
            Assert.Null(GameHost.Find("Book_Cake").GetComponent<Image>().sprite);
            s.Run("tap Book_Cake", "wait 2");
            Assert.Null(GameHost.Find("WeddingBookPopup"));
            Assert.Equal(GameSceneID.Cakedesign, Scene);
        }

        [Fact]
        public void AlbumOpensAgainAfterTheRegionChanges()
        {
            // CurrentCulture is ambient state, so it is saved here and put back in finally
            // whatever the asserts do.
            CultureInfo culture = CultureInfo.CurrentCulture;
            try
            {
                using var s = AtMap(3);
                // The album is opened and closed once under ko-KR. The snapshot is then copied and
                // the culture switched to en-US, and the bride sprite must still load when the
                // album is reopened.
                CultureInfo.CurrentCulture = new CultureInfo("ko-KR");
                s.Run("tap Btn_Close", "tap Btn_WeddingBook", "wait 1", "tap Btn_Close", "wait 1");
                string shot = CharacterSnapshotControl.SnapShotPath(SnapshotPath.WeddingBookIcon, SnapShotPathModel.Read);
                File.Copy(shot, CharacterSnapshotControl.WeddingBookSnapPath(GameSceneID.Dress_Bride, SnapShotPathModel.Write));
                CultureInfo.CurrentCulture = new CultureInfo("en-US");
                s.Run("tap Btn_WeddingBook", "wait 1");
                Assert.NotNull(GameHost.Find("Book_BrideDress").GetComponent<Image>().sprite);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void SoundToggleIsKeptAcrossARestart()
        {
            string data;
            // This session is disposed at the end of the block, before the second one opens the
            // same DataPath.
            using (var s = AtMap(3))
            {
                data = s.DataPath;
                s.Run("tap Btn_Close", "tap Btn_Sound");
                Assert.False(CCSound.GetSoundEnable());
                Assert.NotNull(GameHost.Find("SoundOff"));
            }
            // AtMap(0, data) reopens the saved data, so the toggle must already read off; one tap
            // turns sound back on and shows SoundOn.
            using var t = AtMap(0, data);
            Assert.Null(GameHost.Find("SoundOn"));
            Assert.NotNull(GameHost.Find("SoundOff"));
            t.Run("tap Btn_Sound");
            Assert.True(CCSound.GetSoundEnable());
            Assert.NotNull(GameHost.Find("SoundOn"));
        }
    }
}
