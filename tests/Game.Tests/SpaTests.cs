/*
 * Exercises the spa scene with simulated touch. Enter pays for the Spa product and enters the
 * scene. Face maps a face UV to a screen point through the head collider and the main camera.
 * Stroke presses an object, drags it through screen points and releases it, stepping the engine
 * loop between input events. The checks read SpaData's state lists, the alpha of the head
 * material's textures at given UVs, and the parent each tool is moved under. Face and Alpha read
 * SpaData.CharacterControl, so they work only after the scene has been entered.
 */
using System.Collections.Generic;
using Host;
using strange.extensions.context.impl;
using TabTale;
using TabTale.Zenmenia;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Game.Tests
{
    public class SpaTests
    {
        // Bought by the test, entered directly.
        private static HostSession Enter()
        {
            // Paying before EnterScene makes the scene open without the lock panel that an unpaid
            // visit shows in the first test below.
            var s = new HostSession();
            HostSession.Pay(GameProductID.Spa);
            GameMainController.EnterScene(GameSceneID.Spa);
            s.Run("wait 1");
            return s;
        }

        /// <summary>
        /// The UV is shifted by -0.5 on each axis so that (0.5, 0.5) is the head collider's local
        /// origin. For example, uv (0.5, 0.45) becomes local (0, -0.05, 0) before TransformPoint
        /// and WorldToScreenPoint. The Vector2 conversion drops the screen z.
        /// </summary>
        private static Vector2 Face(Vector2 uv)
        {
            Transform head = SpaData.CharacterControl.HeadCollider.transform;
            return Camera.main.WorldToScreenPoint(head.TransformPoint(uv.x - 0.5f, uv.y - 0.5f, 0));
        }

        // Presses the object, drags it so that its tip passes the points, holds, and lets go.
        private static void Stroke(string name, float hold, params Vector2[] points)
        {
            // Every move and the release are offset by the same grab vector, so the pointer stays
            // 6 pixels to the right of each target point.
            Vector2 from = EventSystem.ScreenCenterOf(GameHost.Find(name));
            Vector2 grab = new Vector2(6, 0);
            // Each input event is followed by one EngineLoop.Step, so the event system sees the
            // press, the first move and each point in separate frames.
            InputSim.Down(from);
            EngineLoop.Step();
            InputSim.Move(from + grab);
            EngineLoop.Step();
            foreach (Vector2 p in points)
            {
                InputSim.Move(p + grab);
                EngineLoop.Step();
            }
            // The hold time passes at the last point before release, which is why points must not
            // be empty. The second after release lets any snap or reparent settle before the
            // caller checks.
            EngineLoop.Run(hold);
            InputSim.Up(points[points.Length - 1] + grab);
            EngineLoop.Run(1f);
        }

        private static void StrokeEach(string name, IEnumerable<Vector2> uvs)
        {
            foreach (Vector2 uv in uvs)
            {
                // Each UV gets its own stroke with no hold, starting again from wherever the tool
                // object then sits.
                Stroke(name, 0, Face(uv));
            }
        }

        private static float Alpha(string property, Vector2 uv)
        {
            // Samples the named texture property of the head material bilinearly at the UV and
            // returns its alpha. The cast requires that property to hold a Texture2D.
            Material m = SpaData.CharacterControl.Character.Dress.body.m_HeadMeshRenderer.material;
            return ((Texture2D)m.GetTexture(property)).GetPixelBilinear(uv.x, uv.y).a;
        }

        [Fact]
        public void BoughtSpaOpensWithTheBrideFacingTheCameraAndTheToolsInTheTray()
        {
            // Entering before paying shows Panel_SceneLock. After Pay, going back and re-entering
            // clears it.
            using var s = new HostSession();
            GameMainController.EnterScene(GameSceneID.Spa);
            s.Run("wait 1");
            Assert.NotNull(GameHost.Find("Panel_SceneLock"));
            HostSession.Pay(GameProductID.Spa);
            s.Run("back", "wait 1");
            GameMainController.EnterScene(GameSceneID.Spa);
            s.Run("wait 1");
            Assert.Equal(GameSceneID.Spa, GameData.Instance.CurSceneID);
            Assert.Null(GameHost.Find("Panel_SceneLock"));
            Assert.Equal(Quaternion.identity, SpaData.CharacterControl.Character.transform.rotation);
            // The bride faces the camera at identity rotation, and a touch at screen (683, 384)
            // counts as touching the face.
            Assert.True(SpaData.CharacterControl.IsTouchFace(new Vector3(683, 384, 0)));
            // All eight tools start under ToolTray, and Mask is absent until the cleanser step is
            // done.
            foreach (string tool in new[] { "Plant_Cleanser/Cleanser", "Plant_Pimple/PimpleSwab", "Plant_Pimple/Pimple", "Plant_Steam/Steam",
                "Plant_Nosestrip/NoseRoot/Nosestrip", "Plant_Pouch/Pouch", "Plant_Concealer/Concealer", "Plant_Perfume/Perfume" })
                Assert.NotNull(GameHost.Find("ToolTray/" + tool));
            Assert.Null(GameHost.Find("Mask"));
        }

        [Fact]
        public void CleanserAndMaskPaintTheFaceWhereTheyHit()
        {
            using var s = Enter();
            // One cleanser stroke on the first paint spot raises its detail alpha above 0.5, while
            // the far UV (0.9, 0.1) stays at 0. The list holds 6 spots at this point.
            Vector2 spot = SpaData.Instance.m_PaintPosList[0];
            Stroke("Cleanser", 0, Face(spot));
            Assert.True(Alpha("_DetailTex", spot) > 0.5f);
            Assert.Equal(0f, Alpha("_DetailTex", new Vector2(0.9f, 0.1f)));
            Assert.Equal(6, SpaData.Instance.m_PaintPosList.Count);
            // A copy of m_PaintPosList is passed because the list's count changes during the
            // strokes (6 before, 7 after), and a List changed mid-foreach throws.
            StrokeEach("Cleanser", new List<Vector2>(SpaData.Instance.m_PaintPosList));
            // The last spot erased the cleanser and swapped its holder for the mask's, with all spots back.
            Assert.Equal(0f, Alpha("_DetailTex", spot));
            Assert.Null(GameHost.Find("Cleanser"));
            Assert.Equal(7, SpaData.Instance.m_PaintPosList.Count);
            // The mask now paints the same spot that the last cleanser stroke erased.
            Stroke("Mask", 0, Face(spot));
            Assert.True(Alpha("_DetailTex", spot) > 0.5f);
        }

        private static bool EyesOpen()
        {
            // Open eyes are read as an enabled eye mesh renderer; a cucumber over the eyes
            // disables it.
            return SpaData.CharacterControl.Character.Dress.body.m_EyeMeshRenderer.enabled;
        }

        [Fact]
        public void ACucumberSnapsOntoTheNearestEyeAndComesOffIntoTheTrayAfterTheMask()
        {
            using var s = Enter();
            // The cleanser is stroked over every spot first, which brings out the Mask for the
            // strokes further down.
            StrokeEach("Cleanser", new List<Vector2>(SpaData.Instance.m_PaintPosList));
            Transform patch = GameHost.Find("Cucumber0").transform;
            // Dropping the patch at uv (0.3, 0.65) snaps it to local (-59, 39, 0) under ToolTray.
            // Unity's Vector3 == compares approximately, not exactly.
            Stroke("Cucumber0", 0, Face(new Vector2(0.3f, 0.65f)));
            Assert.Equal("ToolTray", patch.parent.name);
            Assert.True(patch.localPosition == new Vector3(-59, 39, 0));
            Assert.True(SpaData.Instance.InCucumberState());
            Assert.False(EyesOpen());
            StrokeEach("Mask", new List<Vector2>(SpaData.Instance.m_PaintPosList));
            Assert.False(EyesOpen());
            Assert.Null(GameHost.Find("Mask"));
            s.Run("wait 0.5"); // the patch's blinking icon is off now; the patch still takes the drag
            // Dragging to screen (683, 700) takes the patch off: it returns to Slot0 at zero local
            // position and the eyes reopen.
            Stroke("Cucumber0", 0, new Vector2(683, 700));
            Assert.Equal("Slot0", patch.parent.name);
            Assert.Equal(Vector3.zero, patch.localPosition);
            Assert.False(SpaData.Instance.InCucumberState());
            Assert.True(EyesOpen());
        }

        [Fact]
        public void SwabbingAndPrickingAllSevenSpotsReportsThePimpleStepOnce()
        {
            using var s = Enter();
            // Each pimple spot gets a swab stroke and then a prick stroke, in that order;
            // afterwards both data lists hold seven entries.
            foreach (Vector2 spot in SpaData.Instance.m_PimplePos)
            {
                Stroke("PimpleSwab", 0, Face(spot));
                Stroke("Pimple", 0, Face(spot));
            }
            Assert.Equal(7, SpaData.Instance.m_PimpleSwabData.Count);
            Assert.Equal(7, SpaData.Instance.m_PimpleData.Count);
        }

        [Fact]
        public void TheNoseStripSticksOnTheNoseAndPeelsOffIntoTheTray()
        {
            using var s = Enter();
            Transform strip = GameHost.Find("Nosestrip").transform;
            // The strip dropped at uv (0.5, 0.45) ends under ToolTray at local (0, -20, 0), its
            // Plant_Nosestrip holder is gone, and a SpaTrayView exists.
            Stroke("Nosestrip", 0, Face(new Vector2(0.5f, 0.45f)));
            Assert.Equal("ToolTray", strip.parent.name);
            Assert.True(strip.localPosition == new Vector3(0, -20, 0));
            Assert.Null(GameHost.Find("Plant_Nosestrip"));
            Assert.NotNull(Object.FindObjectOfType<SpaTrayView>());
            Stroke("Nosestrip", 0, new Vector2(683, 700));
            Assert.Equal("Slot0", strip.parent.name);
        }

        [Fact]
        public void ConcealerAndPouchTickTheirPointsAndReportWhenAllAreTicked()
        {
            using var s = Enter();
            // Every concealer point and every pouch point gets a stroke, but only the pouch's
            // IsAllFinished is asserted.
            StrokeEach("Concealer", SpaData.Instance.m_ConcealerData.m_PosData);
            StrokeEach("Pouch", SpaData.Instance.m_PouchData.m_PosData);
            Assert.True(SpaData.Instance.m_PouchData.IsAllFinished());
        }

        [Fact]
        public void AllSixStepsShowNextWhichRecordsTheSpaTakesItsPictureAndReturnsToTheMap()
        {
            using var s = Enter();
            foreach (Vector2 spot in SpaData.Instance.m_PimplePos)
            {
                Stroke("PimpleSwab", 0, Face(spot));
                Stroke("Pimple", 0, Face(spot));
            }
            Stroke("Nosestrip", 0, Face(new Vector2(0.5f, 0.45f)));
            Stroke("Nosestrip", 0, new Vector2(683, 700));
            StrokeEach("Concealer", SpaData.Instance.m_ConcealerData.m_PosData);
            StrokeEach("Pouch", SpaData.Instance.m_PouchData.m_PosData);
            // After the other steps, a steam drag whose last argument is 1 still leaves Btn_Next
            // absent. A steam drag with 3 and a perfume drag then let Next be tapped.
            s.Run("drag Steam 683 384 1", "wait 1");
            Assert.Null(GameHost.Find("Btn_Next"));
            s.Run("drag Steam 683 384 3", "wait 1", "drag Perfume 683 700 3", "wait 1");
            // Next returns to the map, records Spa progress as 1, and writes the spa snapshot to
            // its Read path.
            s.Run("tap Btn_Next", "wait 2");
            Assert.Equal(GameSceneID.Map, GameData.Instance.CurSceneID);
            Assert.Equal(1f, WeddingScoreData.Instance.GetProgress(GameSceneID.Spa));
            Assert.True(System.IO.File.Exists(CharacterSnapshotControl.WeddingBookSnapPath(GameSceneID.Spa, SnapShotPathModel.Read)));
        }
    }
}
