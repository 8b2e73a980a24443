/*
 * Runs the cover-shoot scene through a host session, checking its purchase gate, the cover choice,
 * the three-shot sequence and the result popup's buttons. Enter pays for the CoverShoot product
 * first when asked, then enters the scene and waits one second. A test that needs both states
 * opens two sessions one after the other, disposing the first. ShootThree picks cover two and
 * shoots three times with waits in between. It then returns the photo views sorted by PhotoID, so
 * index 0 is the first shot.
 */
using System.IO;
using System.Linq;
using System.Threading;
using Host;
using strange.extensions.context.impl;
using TabTale;
using TabTale.Zenmenia;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class CoverShootTests
    {
        private static HostSession Enter(bool buy)
        {
            var s = new HostSession();
            // Payment happens before entering, so the scene already sees the product as bought
            // when it starts.
            if (buy)
                HostSession.Pay(GameProductID.CoverShoot);
            GameMainController.EnterScene(GameSceneID.CoverShoot);
            s.Run("wait 1");
            return s;
        }

        private static CoverShootPhotoView[] ShootThree(HostSession s)
        {
            // The closing 4 s wait is longer than those between shots, and the tests tap
            // result-popup buttons right after it.
            s.Run("wait 2", "tap Cover_02", "wait 1", "tap Btn_Shot", "wait 2", "tap Btn_Shot", "wait 2", "tap Btn_Shot", "wait 4");
            return Object.FindObjectsOfType<CoverShootPhotoView>().OrderBy(v => v.PhotoID).ToArray();
        }

        [Fact]
        public void BoughtCoverShootOpensTheStartPopupAndTheChosenCoverStartsThePose()
        {
            // Without the purchase no start popup appears. The using block ends that session
            // before the bought one starts.
            using (Enter(false))
            {
                Assert.Null(GameHost.Find("cover_start"));
            }
            using var s = Enter(true);
            Assert.NotNull(GameHost.Find("cover_start"));
            s.Run("wait 2", "tap Cover_02", "wait 2");
            Assert.Null(GameHost.Find("cover_start"));
            Image cover = GameHost.Find("Cover").transform.Find("SelectedCover").GetComponent<Image>();
            Assert.Equal("cover_shoot_02", cover.sprite.name);
            // Assert.Same requires the background material to hold the very texture of the chosen
            // cover sprite.
            Assert.Same(cover.sprite.texture, GameHost.Find("Background").GetComponent<MeshRenderer>().material.GetTexture("_MainTex"));
            GameData data = GameData.Instance;
            CCCharacterAnimation bride = GameHost.Find("MainCharacterRoot").GetComponentInChildren<CCCharacterAnimation>();
            // The bride's current animation must be one of the three photo poses held by GameData.
            Assert.Contains(bride.CurrAnimData, new[] { data.CA_Photo_01, data.CA_Photo_02, data.CA_Photo_03 });
        }

        [Fact]
        public void EachShotWritesAPngAndMovesTheCameraAndTheThirdOpensTheResult()
        {
            using var s = Enter(true);
            Transform cam = Camera.main.transform;
            s.Run("wait 2", "tap Cover_02", "wait 1");
            var views = Object.FindObjectsOfType<CoverShootPhotoView>().OrderBy(v => v.PhotoID).ToArray();
            Vector3[] stops = { new Vector3(0.4f, 1.2f, -6), new Vector3(-0.3f, 1.5f, -4.5f) };
            for (int i = 0; i < 3; i++)
            {
                // A second apart in real time, as a player's shots are: the file names carry the second.
                Thread.Sleep(1100);
                // The shot button is pressed by hand: Down, one engine step, Up, then only 0.1 s.
                // This way CameraWhite's alpha is read shortly after release, before the 2.5 s
                // wait.
                Vector2 p = EventSystem.ScreenCenterOf(GameHost.Find("Btn_Shot"));
                InputSim.Down(p);
                EngineLoop.Step();
                InputSim.Up(p);
                EngineLoop.Run(0.1f);
                Assert.True(GameHost.Find("CameraWhite").GetComponent<Image>().color.a > 0.5f);
                s.Run("wait 2.5");
                Assert.True(File.Exists(views[i].SavePath));
                Assert.True(views[i].Photo.gameObject.activeSelf);
                if (i < 2)
                    Assert.True(Vector3.Distance(stops[i], cam.localPosition) < 0.1f, cam.localPosition.ToString());
            }
            // Three distinct paths show that no shot reused another's file.
            Assert.Equal(3, views.Select(v => v.SavePath).Distinct().Count());
            s.Run("wait 2");
            Assert.NotNull(GameHost.Find("cover_result"));
            // Result_01 shows the same sprite object as the first photo view.
            Assert.Same(views[0].Photo.sprite, GameHost.Find("Result_01/Photo").GetComponent<Image>().sprite);
        }

        [Fact]
        public void OkShowsSaveNextCloseAndCloseRestartsSaveGoesToTheMap()
        {
            using var s = Enter(true);
            var views = ShootThree(s);
            s.Run("tap Btn_OK", "wait 1");
            // OK writes the scene's wedding-book snapshot and replaces itself with Save and Next.
            Assert.True(File.Exists(CharacterSnapshotControl.WeddingBookSnapPath(GameSceneID.CoverShoot, SnapShotPathModel.Read)));
            Assert.Null(GameHost.Find("Btn_OK"));
            Assert.NotNull(GameHost.Find("Btn_Save"));
            Assert.NotNull(GameHost.Find("Btn_Next"));

            s.Run("tap Btn_Close", "wait 1");
            Assert.Null(GameHost.Find("cover_result"));
            Assert.NotNull(GameHost.Find("cover_start"));
            // Close hides the result, brings back the start popup and deletes the third photo's
            // file, so the shoot can start over.
            Assert.False(File.Exists(views[2].SavePath));
            Assert.NotNull(GameHost.Find("Btn_Shot"));

            ShootThree(s);
            // After the second round, Result_01 is tapped before OK. Save then sends a photo to
            // the album and leaves for the map.
            s.Run("tap Result_01", "tap Btn_OK", "wait 1", "tap Btn_Save", "wait 2");
            // The album line is read from the session's gathered output, since the taps' own logs
            // are not kept.
            Assert.Contains("Photo album: saved " + Path.GetFileName(views[0].SavePath), s.Output);
            Assert.True(File.Exists(Path.Combine(s.DataPath, "Pictures", Path.GetFileName(views[0].SavePath))));
            Assert.Equal(GameSceneID.Map, GameData.Instance.CurSceneID);
        }

        [Fact]
        public void NextGoesToCakeDesign()
        {
            using var s = Enter(true);
            ShootThree(s);
            s.Run("tap Btn_OK", "wait 1", "tap Btn_Next", "wait 1");
            Assert.Equal(GameSceneID.Cakedesign, GameData.Instance.CurSceneID);
        }

        [Fact]
        public void UnderTheLockPopupATapOnTheSceneDoesNothing()
        {
            using var s = Enter(false);
            Assert.NotNull(GameHost.Find("Panel_SceneLock"));
            s.Run("tap Btn_Shot", "wait 3");
            // With the lock panel up, a tap on Btn_Shot writes no covershoot_*.png anywhere under
            // the data path, even after 3 s.
            Assert.Empty(Directory.GetFiles(s.DataPath, "covershoot_*.png", SearchOption.AllDirectories));
        }
    }
}
