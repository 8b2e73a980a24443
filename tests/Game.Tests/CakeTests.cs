/*
 * Drives the cake design scene through a scripted host session and checks the results in the scene
 * graph, in painted textures and in the session log. Each test opens its own session with Enter,
 * which enters Cakedesign and waits two seconds. Next then advances by tapping Btn_Next, so the
 * number of presses picks the design step. Drop targets are given as screen pixels: At projects a
 * world point through Camera.main, so the cake positions used depend on the camera the scene sets
 * up on entry. Painted counts coloured pixels in a layer's material texture to tell whether paint
 * landed.
 */
using System.IO;
using Host;
using TabTale.Plugins.Ads;
using TabTale.Zenmenia;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class CakeTests
    {
        /// <summary>
        /// The caller disposes the returned session. The scene is entered before the first Run, so
        /// the two-second wait runs the scene's first frames.
        /// </summary>
        static HostSession Enter()
        {
            var s = new HostSession();
            GameMainController.EnterScene(GameSceneID.Cakedesign);
            s.Run("wait 2");
            return s;
        }

        static string At(Vector3 world)
        {
            Vector3 p = Camera.main.WorldToScreenPoint(world);
            // The int casts truncate, so a projected point at (412.9, 300.2) becomes "412 300".
            // That is the form the drag and swipe commands take after their name.
            return (int)p.x + " " + (int)p.y;
        }

        static string CakeSide
        {
            // A fixed world point at height 0.12 and 0.3 along z. Most tests use it as the drop
            // target on the cake.
            get { return At(new Vector3(0, 0.12f, 0.3f)); }
        }

        static void Next(HostSession s, int times)
        {
            // Each press is followed by a 1.5 s wait. Next(s, 3) leaves CurCategory at
            // (CakeCategory)3, as the step-walk test checks for each count from 1 to 5.
            for (int i = 0; i < times; i++)
                s.Run("tap Btn_Next", "wait 1.5");
        }

        static int Painted(string layer, string prop = "_MainTex")
        {
            Texture2D tex = (Texture2D)GameHost.Find(layer).GetComponent<MeshRenderer>().material.GetTexture(prop);
            int n = 0;
            // Only pixels with nonzero alpha other than exactly 128 count, so a texture whose
            // pixels all have alpha 0 or 128 gives 0.
            foreach (Color32 c in tex.GetPixels32())
                if (c.a > 0 && c.a != 128)
                    n++;
            return n;
        }

        [Fact]
        public void EnteringShowsShapeOneOnTheStandAndTheShapeList()
        {
            using var s = Enter();
            // Shape one must sit directly under Rotate, and that node carries CCRotate.
            Assert.NotNull(GameHost.Find("Rotate/cake_shape_001").transform.parent.GetComponent<CCRotate>());
            // Shape_8 shows the list was filled to eight entries. The current shape carries a
            // Selected child and shape two does not.
            Assert.NotNull(GameHost.Find("Shape_8"));
            Assert.NotNull(GameHost.Find("Shape_1/Selected"));
            Assert.Null(GameHost.Find("Shape_2/Selected"));
        }

        [Fact]
        public void ALockedShapeOffersTheVideoAndAnOpenOneSwapsTheCake()
        {
            using var s = Enter();
            // A locked shape answers a tap with a rewarded-video request in the log and leaves
            // shape one in place.
            Assert.Contains("ShowRV video: AllItems cakedesign_shape_002", s.Run("tap Shape_2"));
            Assert.NotNull(GameHost.Find("cake_shape_001"));
            // The rewarded-video service is told to watch its next video before shape two is tried
            // again. The asserts that follow show shape two then opens.
            HostSession.Get<RewardedVideoService>().WatchNextVideo();
            // Shape two is tapped and then dragged onto the cake. After the swap, Find no longer
            // returns cake_shape_001 anywhere.
            s.Run("tap Shape_2", "drag Shape_2 " + CakeSide, "wait 1");
            Assert.NotNull(GameHost.Find("Rotate/cake_shape_002"));
            Assert.Null(GameHost.Find("cake_shape_001"));
            // Tapping an open shape swaps the cake back without a drag.
            s.Run("tap Shape_1");
            Assert.NotNull(GameHost.Find("Rotate/cake_shape_001"));
        }

        [Fact]
        public void FrostingPaintsTheLayerItIsDraggedOver()
        {
            using var s = Enter();
            // One press reaches the frosting step.
            Next(s, 1);
            s.Run("drag Frosting_1 " + CakeSide, "wait 1");
            int painted = Painted("layer_01");
            // At least one pixel of layer_01 must be coloured, and at most 32768, which is half of
            // 256 by 256.
            Assert.InRange(painted, 1, 256 * 256 / 2);
            // The frosting also writes into the layer's _PropertyTex, while the layer above stays
            // at zero.
            Assert.True(Painted("layer_01", "_PropertyTex") > 0);
            Assert.Equal(0, Painted("layer_02"));
            // The effect is painted from the frosting's own colour texture.
            Assert.Equal(256, GameHost.Find("layer_01").GetComponent<CakeColorControl>().m_EffectPaintKit.CurrentPattern.Width);
            // A cake filled whole, as the wedding fills its random cake, still takes frosting.
            Object.FindObjectOfType<CakeControl>().SetColor(2);
            // Only the log is checked here: the second drag must not print an exception.
            Assert.DoesNotContain("Exception", s.Run("drag Frosting_1 " + CakeSide, "wait 1"));
        }

        [Fact]
        public void APatternIsPaintedAndTheEraserTakesItOff()
        {
            using var s = Enter();
            // Two presses reach the Patten category, spelled as the enum spells it.
            Next(s, 2);
            Assert.Equal(CakeCategory.Patten, CakeData.CakeUI.CurCategory);
            s.Run("drag Patten_101 " + CakeSide, "wait 1");
            int painted = Painted("patten_01");
            Assert.True(painted > 0);
            // Patten_0 acts as the eraser, so dragging it over the same point must lower the
            // painted count of patten_01.
            s.Run("drag Patten_0 " + CakeSide, "wait 1");
            Assert.True(Painted("patten_01") < painted);
        }

        [Fact]
        public void RibbonTopperAndDecorationAreAddedWhereDropped()
        {
            using var s = Enter();
            // Three presses reach the ribbon step. The ribbon dropped on CakeSide is created under
            // cake_shape_001 with the name checked next.
            Next(s, 3);
            s.Run("drag Ribbon_1 " + CakeSide, "wait 1");
            GameObject ribbon = GameHost.Find("cake_shape_001/ribbon_001_001_001");
            // band is the screen point of the ribbon at height 0.02, where a swipe picks the
            // ribbon up.
            string band = At(new Vector3(0, 0.02f, 0.3f));
            // A ribbon picked up comes back only over its own layer; elsewhere it is taken off.
            s.Run("swipe " + band + " " + At(new Vector3(0, 0.15f, 0.3f)), "wait 1");
            // Dropped at height 0.15 the ribbon stays on. Dropped at (0, 0.35, 0.2) it is
            // deactivated, and no second ribbon object is made.
            Assert.True(ribbon.activeSelf);
            s.Run("swipe " + band + " " + At(new Vector3(0, 0.35f, 0.2f)), "wait 1");
            Assert.False(ribbon.activeSelf);
            Assert.Null(GameHost.Find("cake_shape_001/ribbon_001_001_002"));
            // One more press gives the topper step, and a topper dropped at height 0.45 lands
            // under the cake.
            Next(s, 1);
            s.Run("drag Topper_1 " + At(new Vector3(0, 0.45f, 0)), "wait 1");
            Assert.NotNull(GameHost.Find("cake_shape_001/cake_topper_001"));
            Next(s, 1);
            s.Run("drag Decoration3d_1 " + CakeSide, "wait 1");
            GameObject deco = GameHost.Find("cake_decoration_001");
            // IsChildOf also holds for deeper descendants, so the decoration may sit anywhere
            // below cake_shape_001.
            Assert.True(deco.transform.IsChildOf(GameHost.Find("cake_shape_001").transform));
            // A placed decoration dragged to another spot on the cake moves there.
            s.Run("swipe " + At(deco.transform.position) + " " + At(new Vector3(0, 0.35f, 0.2f)), "wait 1");
            Assert.True(deco.transform.IsChildOf(GameHost.Find("cake_shape_001").transform));
            // After the move, its world height must lie between 0.3 and 0.4, around the 0.35
            // target.
            Assert.InRange(deco.transform.position.y, 0.3f, 0.4f);
            s.Run("drag Decoration3d_2 100 600", "wait 1");
            // Screen point (100, 600) is off the cake, so the second decoration is not created.
            Assert.Null(GameHost.Find("cake_decoration_002"));
            // A placed decoration dragged off the cake is removed.
            s.Run("swipe " + At(deco.transform.position) + " 100 600", "wait 1");
            Assert.Null(GameHost.Find("cake_decoration_001"));
        }

        [Fact]
        public void ATopperPickedAgainAfterTheShapeChangesIsPutOnTheNewCake()
        {
            using var s = Enter();
            // Four presses reach the topper step. top is the screen point at height 0.45 where
            // toppers are dropped.
            Next(s, 4);
            string top = At(new Vector3(0, 0.45f, 0));
            s.Run("drag Topper_1 " + top, "wait 1");
            // No step goes back to Shape, so the shape is changed by a call.
            Object.FindObjectOfType<CakeControl>().SetShape(2);
            s.Run("drag Topper_1 " + top, "wait 1");
            // The second topper must land under cake_shape_002, the shape set by the call.
            Assert.NotNull(GameHost.Find("cake_shape_002/cake_topper_001"));
        }

        [Fact]
        public void NextAndPreviousWalkTheStepsAndDragsSpinAndTilt()
        {
            using var s = Enter();
            SceneStepControl steps = Object.FindObjectOfType<SceneStepControl>();
            for (int i = 1; i <= 5; i++)
            {
                Next(s, 1);
                Assert.Equal((CakeCategory)i, CakeData.CakeUI.CurCategory);
                // After i presses the category is (CakeCategory)i and CurStep is i - 1, so the
                // step counter trails the category by one.
                Assert.Equal(i - 1, steps.CurStep);
            }
            s.Run("tap Btn_Previous", "wait 1.5");
            // From the fifth category, one Previous returns to Topper, which is (CakeCategory)4.
            Assert.Equal(CakeCategory.Topper, CakeData.CakeUI.CurCategory);
            Transform rotate = GameHost.Find("Rotate").transform;
            float yaw = rotate.localEulerAngles.y;
            float pitch = Camera.main.transform.eulerAngles.x;
            // A 300 px horizontal swipe turns Rotate's yaw. The vertical swipe after it tilts the
            // camera instead.
            s.Run("swipe 500 300 800 300");
            Assert.NotEqual(yaw, rotate.localEulerAngles.y);
            s.Run("swipe 500 200 500 400");
            Assert.NotEqual(pitch, Camera.main.transform.eulerAngles.x);
            for (int i = 0; i < 3; i++)
                s.Run("tap Btn_Previous", "wait 1.5");
            // Three more Previous presses from Topper reach Frosting. A further press keeps it
            // there, so Previous does not go back below Frosting.
            Assert.Equal(CakeCategory.Frosting, CakeData.CakeUI.CurCategory);
            s.Run("tap Btn_Previous", "wait 1.5");
            Assert.Equal(CakeCategory.Frosting, CakeData.CakeUI.CurCategory);
        }

        [Fact]
        public void ThePhotoIsSavedToTheAlbumAndClosingEntersTheSpa()
        {
            using var s = Enter();
            // Five presses reach the last design step. The next press, followed by a longer wait,
            // takes the photo.
            Next(s, 5);
            s.Run("tap Btn_Next", "wait 2");
            string shot = Application.temporaryCachePath + "/wedding_cake_shot.png";
            Assert.NotNull(GameHost.Find("Cake_Shot"));
            // LoadImage returning true shows that the cached shot file holds a decodable image.
            Assert.True(new Texture2D(2, 2).LoadImage(File.ReadAllBytes(shot)));
            Assert.Contains("Photo album: saved wedding_cake_shot_", s.Run("tap Btn_Download", "wait 2"));
            // Exactly one matching file must be under Pictures in the session's data path.
            Assert.Single(Directory.GetFiles(Path.Combine(s.DataPath, "Pictures"), "wedding_cake_shot_*.png"));
            Assert.Equal(GameSceneID.Spa, GameData.Instance.CurSceneID);
        }

        [Fact]
        public void ALockedShapeDraggedOntoTheCakeLeavesTheCakeAsItWas()
        {
            using var s = Enter();
            // Dragging a locked shape gives the same video request as tapping it, and the cake is
            // not swapped.
            Assert.Contains("ShowRV video: AllItems cakedesign_shape_002", s.Run("drag Shape_2 " + CakeSide, "wait 1"));
            Assert.NotNull(GameHost.Find("Rotate/cake_shape_001"));
            Assert.Null(GameHost.Find("cake_shape_002"));
        }
    }
}
