/*
 * Plays the wedding ceremony scene step by step through HostSession commands: venue, flower girl
 * dress, ring, cake cut, photo and score. Enter enters the ceremony directly. ToCake runs the
 * scripted taps and waits up to the frozen cake cut, and ToScore adds the two cake swipes and
 * waits for the score panel. Each later step therefore relies on the exact waits of the earlier
 * ones. The checks look at objects by path, log lines returned by Run, Time.timeScale, and files
 * written under the session's paths.
 */
using System.Collections.Generic;
using System.IO;
using Host;
using TabTale.Zenmenia;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class WeddingTests
    {
        static HostSession Enter()
        {
            var s = new HostSession();
            GameMainController.EnterScene(GameSceneID.WeddingCeremony);
            // The three-second wait lets the venue UI appear before the first tap.
            s.Run("wait 3");
            return s;
        }

        // Venue, flower girl (free dress 3), ring 3, up to the frozen cake cut.
        static void ToCake(HostSession s)
        {
            // Dress_003 and Ring_003 are the free choices, so no rewarded video blocks the flow.
            // The 8- and 7-second waits follow the flower girl and ring Next taps.
            s.Run("tap Btn_Next", "wait 2", "tap Dress_003", "tap Btn_Next", "wait 8", "tap Ring_003", "tap Btn_Next", "wait 7");
        }

        static void ToScore(HostSession s)
        {
            ToCake(s);
            // Two swipes from the center (683, 384) cut the cake in two parts, as WeddingCakeCut
            // checks, and the 10-second wait ends on the score panel.
            s.Run("swipe 683 384 480 100", "wait 2", "swipe 683 384 880 100", "wait 10");
        }

        [Fact]
        public void WeddingVenue()
        {
            using var s = Enter();
            Assert.NotNull(GameHost.Find("Content/Arches_006"));
            // Arches_001 is applied, while Arches_002 is video-locked and only logs a not-watched
            // line.
            string o = s.Run("tap Arches_001", "tap Arches_002", "wait 1.5");
            Assert.NotNull(GameHost.Find("Arches/venue_arches_001"));
            Assert.Null(GameHost.Find("Arches/venue_arches_002"));
            Assert.Contains("RewardedVideo: WeddingCeremony_Arches_002 not watched", o);
            // Switching category replaces the content list, so the arches items are gone.
            s.Run("tap Category_AislePetals");
            Assert.NotNull(GameHost.Find("Content/AislePetals_004"));
            Assert.Null(GameHost.Find("Content/Arches_001"));

            // Three quick press-and-release pairs on Next, one frame apart, move on to the flower
            // girl once, without reaching the wedding animation.
            Vector2 next = EventSystem.ScreenCenterOf(GameHost.Find("Btn_Next"));
            for (int i = 0; i < 3; i++)
            {
                InputSim.Down(next);
                EngineLoop.Step();
                InputSim.Up(next);
                EngineLoop.Step();
            }
            o = s.Run("wait 3");
            Assert.NotNull(GameHost.Find("Canvas_FollowGirl"));
            Assert.Null(GameHost.Find("Canvas_Venue"));
            Assert.DoesNotContain("reached_wedding_animation", o);
        }

        [Fact]
        public void WeddingVenueListScrollsToItemFourTheMusicsFitAndTheArchesAfterThemScrollToSix()
        {
            using var s = Enter();
            // Before the list is scrolled, tapping Arches_005 logs nothing about videos. After the
            // swipe it logs a not-watched line, and Arches_004 is applied.
            Assert.DoesNotContain("RewardedVideo", s.Run("tap Arches_005"));
            string o = s.Run("swipe 1253 150 1253 700", "wait 1", "tap Arches_005", "tap Arches_004", "wait 1.5");
            Assert.Contains("RewardedVideo: WeddingCeremony_Arches_005 not watched", o);
            Assert.NotNull(GameHost.Find("Arches/venue_arches_004"));
            // Musics_001 logs its music name and shows its Select mark. Going back to Arches and
            // swiping again reaches Arches_006.
            Assert.Contains("Music: wedding_du_01", s.Run("tap Category_Musics", "wait 0.5", "tap Musics_001"));
            Assert.NotNull(GameHost.Find("Musics_001/Select"));
            o = s.Run("tap Category_Arches", "swipe 1253 150 1253 700", "wait 1", "tap Arches_006");
            Assert.Contains("WeddingCeremony_Arches_006", o);
        }

        [Fact]
        public void TreesSwayAsideWhereverTheyStand()
        {
            using var s = Enter();
            // Two trees, one at the origin and one at y 5, must each tilt their up vector by more
            // than 0.05 within 1.5 seconds.
            Transform atOrigin = new GameObject("Tree").AddComponent<TreesAnimation>().transform;
            Transform above = new GameObject("Tree").AddComponent<TreesAnimation>().transform;
            above.position = new Vector3(0, 5, 0);
            s.Run("wait 1.5");
            foreach (Transform tree in new[] { atOrigin, above })
                Assert.True(Vector3.Distance(Vector3.up, tree.rotation * Vector3.up) > 0.05f, tree.rotation.ToString());
        }

        [Fact]
        public void WeddingFlowerGirl()
        {
            using var s = Enter();
            s.Run("tap Btn_Next", "wait 2");
            // Dress_002 is video-locked, so the default dress 005 stays on and the animation is
            // not reached.
            string o = s.Run("tap Btn_Next", "tap Dress_002");
            Assert.DoesNotContain("reached_wedding_animation", o);
            Assert.Contains("RewardedVideo: Wedding_FlowerGirlDress_002 not watched", o);
            Assert.NotNull(GameHost.Find("flowergirl_prefabs/flowergirl_dress_005_color_001"));
            s.Run("tap Dress_003");
            Assert.NotNull(GameHost.Find("flowergirl_prefabs/flowergirl_dress_003_color_001"));
            Assert.Null(GameHost.Find("flowergirl_dress_005_color_001"));
            // Next after the free dress logs reached_wedding_animation, puts the basket in the
            // hand bone and plays wedding_camera02.
            o = s.Run("tap Btn_Next", "wait 0.5");
            Assert.Contains("reached_wedding_animation", o);
            Assert.NotNull(GameHost.Find("HandBone/flowergirl_hualan"));
            Assert.Equal("wedding_camera02", GameHost.Find("flowergirl_prefabs").GetComponent<CCCharacterAnimation>().CurrAnimData.AnimName);
        }

        [Fact]
        public void WeddingRing()
        {
            using var s = Enter();
            s.Run("tap Btn_Next", "wait 2", "tap Dress_003", "tap Btn_Next", "wait 8");
            Assert.NotNull(GameHost.Find("ring_001"));
            // Until a ring is chosen the Next button is absent. Ring_004 is video-locked, while
            // Ring_003 shows its model and goes to the ring finger bone after Next.
            Assert.Null(GameHost.Find("Canvas_SelectRing/TopPanel/Btn_Next"));
            string o = s.Run("tap Ring_004");
            Assert.Contains("RewardedVideo: wedding_ring_004 not watched", o);
            s.Run("tap Ring_003");
            Assert.NotNull(GameHost.Find("ring_003"));
            s.Run("tap Btn_Next", "wait 3");
            Assert.NotNull(GameHost.Find("player_prefabs/Bone/MainBone/HandBone/RingFingerBone/_ring_003"));
            s.Run("wait 2");
            Assert.NotNull(GameHost.Find("RingFingerBone/_ring_003"));
        }

        [Fact]
        public void WeddingCakeCut()
        {
            using var s = Enter();
            ToCake(s);
            var anims = new List<string>();
            // Every animation name the bride plays from this point on is collected, so the list
            // starts empty at the cake.
            GameHost.Find("player_prefabs").GetComponent<CCCharacterAnimation>().m_OnPlayAnimation += d => anims.Add(d.AnimName);
            // timeScale stays 0 while the cut is awaited. The first two swipes start no cut and no
            // animation. The swipe to (480, 100) logs cut_cake_1 and shows the right arrow, and
            // the swipe to (880, 100) logs cut_cake_2 and plays eatcake, dance and yongbao in that
            // order.
            Assert.Equal(0f, Time.timeScale);
            Assert.NotNull(GameHost.Find("LeftArrowGuide/Arrow"));
            s.Run("swipe 683 384 1000 600", "swipe 200 384 480 100", "wait 2");
            Assert.Equal(0f, Time.timeScale);
            Assert.Empty(anims);
            string o = s.Run("swipe 683 384 480 100", "wait 2");
            Assert.Contains("cut_cake_1", o);
            Assert.Equal(0f, Time.timeScale);
            Assert.NotNull(GameHost.Find("RightArrowGuide/Arrow"));
            o = s.Run("swipe 683 384 880 100", "wait 6");
            Assert.Contains("cut_cake_2", o);
            Assert.Equal(new[] { "wedding_eatcake", "wedding_dance", "yongbao" }, anims);
        }

        [Fact]
        public void WeddingShot()
        {
            using var s = Enter();
            ToCake(s);
            // Btn_Shot pauses time, saves wedding_eatCake.png in the temporary cache and shows it.
            // Download saves exactly one copy under DataPath/Pictures and resumes time. A second
            // shot pauses again, and Close resumes.
            s.Run("swipe 683 384 480 100", "wait 2", "swipe 683 384 880 100", "wait 1.5", "tap Btn_Shot", "wait 3");
            Assert.Equal(0f, Time.timeScale);
            Assert.True(File.Exists(Application.temporaryCachePath + "/wedding_eatCake.png"));
            Assert.NotNull(GameHost.Find("Center/Picture").GetComponent<Image>().sprite);
            string o = s.Run("tap Btn_Download");
            Assert.Contains("Photo album: saved wedding_eatCake_", o);
            Assert.Single(Directory.GetFiles(s.DataPath + "/Pictures", "wedding_eatCake_*.png"));
            Assert.Equal(1f, Time.timeScale);

            s.Run("wait 0.8", "tap Btn_Shot", "wait 2");
            Assert.Equal(0f, Time.timeScale);
            s.Run("tap Btn_Close");
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void WeddingScore()
        {
            using var s = new HostSession();
            // HairSalon progress is set to 1 before the ceremony and reset to 0 in finally, since
            // WeddingScoreData is shared by later tests.
            WeddingScoreData.Instance.UpdateProgress(GameSceneID.HairSalon, 1f);
            try
            {
                GameMainController.EnterScene(GameSceneID.WeddingCeremony);
                s.Run("wait 3");
                // Entering the ceremony marks guide step three, and the daily lock is still ready.
                Assert.True(GameData.Instance.recordStateModel.GetBool("first_guide_step_003_finished"));
                Assert.True(DailySceneLockData.Instance.IsReady());
                ToScore(s);
                // With only HairSalon done, the score shows level 2, two full stars and a half
                // third star, with Spa's bar empty.
                Assert.InRange(GameHost.Find("Progress_HairSalon").GetComponent<Image>().fillAmount, 0.95f, 1f);
                Assert.Equal(0f, GameHost.Find("Progress_Spa").GetComponent<Image>().fillAmount);
                Assert.NotNull(GameHost.Find("Level2"));
                Assert.Equal(Vector3.one, GameHost.Find("Star_2").transform.localScale);
                Assert.Equal(Vector3.one, GameHost.Find("HalfStar_3").transform.localScale);
                Assert.Equal(Vector3.zero, GameHost.Find("Star_3").transform.localScale);
                // Confirming goes to Cakedesign and uses up the daily ceremony, which locks the
                // scene.
                s.Run("tap Btn_Sure", "wait 2");
                Assert.Equal(GameSceneID.Cakedesign, GameData.Instance.CurSceneID);
                Assert.False(DailySceneLockData.Instance.IsReady());
                Assert.True(StoreData.Instance.IsSceneLocked(GameSceneID.WeddingCeremony));
            }
            finally
            {
                WeddingScoreData.Instance.UpdateProgress(GameSceneID.HairSalon, 0f);
            }
        }

        [Fact]
        public void WeddingScoreClosed()
        {
            using var s = Enter();
            ToScore(s);
            // Closing the score panel returns to the map, and the ring is no longer on the bride.
            s.Run("tap Wedding_Score/Btn_Close", "wait 2");
            Assert.Equal(GameSceneID.Map, GameData.Instance.CurSceneID);
            Assert.Null(GameHost.Find("_ring_003"));
        }

        [Fact]
        public void TheDesignedCakeIsCutAtTheWeddingAndGoneAfter()
        {
            using var s = new HostSession();
            GameMainController.EnterScene(GameSceneID.Cakedesign);
            s.Run("wait 2");
            HostSession.Get<TabTale.Plugins.Ads.RewardedVideoService>().WatchNextVideo();
            s.Run("tap Shape_2", "tap Shape_2", "wait 1");
            for (int i = 0; i < 4; i++)
                s.Run("tap Btn_Next", "wait 1.5");
            // The topper is dragged to the screen point of world (0, 0.45, 0). The Next and Close
            // taps that follow finish the design and leave the scene.
            Vector3 top = Camera.main.WorldToScreenPoint(new Vector3(0, 0.45f, 0));
            s.Run("drag Topper_1 " + (int)top.x + " " + (int)top.y, "wait 1", "tap Btn_Next", "wait 1.5", "tap Btn_Next", "wait 2", "tap Btn_Close", "wait 2");
            GameMainController.EnterScene(GameSceneID.WeddingCeremony);
            s.Run("wait 3");
            ToCake(s);
            // The designed shape-2 cake with topper 1 appears at the ceremony in place of
            // SceneCakeControl and is removed after the cut.
            Assert.NotNull(GameHost.Find("cake_shape_002/cake_topper_001"));
            Assert.Null(GameHost.Find("SceneCakeControl"));
            s.Run("swipe 683 384 480 100", "wait 2", "swipe 683 384 880 100", "wait 10");
            Assert.Null(GameHost.Find("cake_shape_002"));
        }

        [Fact]
        public void ALockedCeremonyVisitLeavesTheLockTimeAsItWas()
        {
            using var s = new HostSession();
            DailySceneLockData.Instance.SaveTime();
            // The lock time stored in PlayerPrefs under daily_scene_lock_time must be unchanged
            // after visiting the locked ceremony, where tapping Arches_001 applies nothing.
            string locked = PlayerPrefs.GetString("daily_scene_lock_time", "");
            GameMainController.EnterScene(GameSceneID.WeddingCeremony);
            s.Run("wait 1.2", "tap Arches_001");
            Assert.Null(GameHost.Find("Arches/venue_arches_001"));
            s.Run("tap Btn_Close", "wait 2", "tap Btn_Back", "wait 2");
            Assert.Equal(GameSceneID.Map, GameData.Instance.CurSceneID);
            Assert.Equal(locked, PlayerPrefs.GetString("daily_scene_lock_time", ""));
        }
    }
}
