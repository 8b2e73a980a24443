/*
 * Walks the gown design scene through the host: ruler measuring, then top, bottom and sleeve, a
 * fabric swatch, corsage and belt, and an ending that saves the design and moves on to a dressing
 * scene. The helpers build on each other. Enter opens the scene in a new session, AtFabric carries
 * on from Enter to the fabric step, Finish takes a session at the fabric step through to the
 * ending, and DesignAgain re-enters the scene and finishes a second design. Bride and Worn read
 * the main character's current dress. NextGrey counts the Next button as greyed when its image's
 * red channel is below 1.
 */
using System.IO;
using System.Linq;
using System.Threading;
using Host;
using TabTale.Zenmenia;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class GownDesignTests
    {
        /// <summary>
        /// The caller owns the returned session and must dispose it, which quits the host. The host
        /// runs for three seconds before the first tap.
        /// </summary>
        private static HostSession Enter()
        {
            var s = new HostSession();
            GameMainController.EnterScene(GameSceneID.GownDesign);
            s.Run("wait 3");
            return s;
        }

        private static CCCharacterControl Bride
        {
            get { return CCCharacterManager.Instance.MainCharacter; }
        }

        private static CCDressItemData Worn(DressCategory c)
        {
            return Bride.Dress.GetDressItem(c);
        }

        private static bool NextGrey
        {
            get { return GameHost.Find("Btn_Next").GetComponent<Image>().color.r < 1f; }
        }

        /// <summary>
        /// Returns only what this tap and its one-second wait printed, because HostSession.Run cuts
        /// the log at the length it had on entry.
        /// </summary>
        private static string Tap(HostSession s, string name)
        {
            return s.Run("tap " + name, "wait 1");
        }

        /// <summary>
        /// Taps by 0-based child position under the scroll's Grid rather than by object name, at
        /// the cell's screen centre.
        /// </summary>
        private static void TapCell(string scroll, int index)
        {
            GameHost.Tap(EventSystem.ScreenCenterOf(GameHost.Find(scroll + "/Grid").transform.GetChild(index).gameObject));
        }

        /// <summary>
        /// Swipes from the ruler's screen centre to the given screen point, which is how a ruler
        /// drop is made.
        /// </summary>
        private static void Measure(Vector2 to)
        {
            GameHost.Swipe(EventSystem.ScreenCenterOf(GameHost.Find("Ruler")), to);
        }

        // Skips measuring and wears top 2 and bottom 1.
        private static HostSession AtFabric()
        {
            var s = Enter();
            // The first Next skips measuring and goes to the clothes. The second Next leaves the
            // clothes for the fabric step, where Next stays grey until a swatch is chosen.
            s.Run("tap Btn_Next", "wait 2");
            Tap(s, "gowndesign_top_002_color_001");
            s.Run("tap gowndesign_category_Bottom", "wait 1.5");
            Tap(s, "gowndesign_bottom_001_color_001");
            s.Run("tap Btn_Next", "wait 2");
            return s;
        }

        private static void Finish(HostSession s)
        {
            // Cell 0 is a swatch that applies without a video and frees Next. The three Next taps
            // then pass fabric, corsage and belt, and the last one waits five seconds for the
            // ending.
            TapCell("EmbroideryScroll", 0);
            s.Run("tap Btn_Next", "wait 2", "tap Btn_Next", "wait 2", "tap Btn_Next", "wait 5");
        }

        // A second design, top 1 and bottom 2 with the first fabric.
        private static void DesignAgain(HostSession s)
        {
            // A design's icon is named by the second it is saved in, and two alike stop the dress-up.
            Thread.Sleep(1000);
            // Re-entering starts again at measuring, so the first Next skips it just as AtFabric
            // does.
            GameMainController.EnterScene(GameSceneID.GownDesign);
            s.Run("wait 3", "tap Btn_Next", "wait 2");
            Tap(s, "gowndesign_top_001_color_001");
            s.Run("tap gowndesign_category_Bottom", "wait 1.5");
            Tap(s, "gowndesign_bottom_002_color_001");
            s.Run("tap Btn_Next", "wait 2");
            Finish(s);
        }

        [Fact]
        public void EachRulerDropOnItsTargetMeasuresItThenTheLastLeadsToShape()
        {
            using var s = Enter();
            // A drop away from every target measures nothing, so no Measure1 entry appears on the
            // board.
            Measure(new Vector2(200, 100));
            Assert.Null(GameHost.Find("MeasureBoard/Measure1"));
            for (int i = 1; i <= 5; i++)
            {
                GameObject target = GameHost.Find("Targets/Target" + i);
                Measure(EventSystem.ScreenCenterOf(target));
                Assert.True(target.transform.Find("RulerImage").gameObject.activeSelf);
                // Targets 1 to 3 play the Zhanbi animation and targets 4 and 5 play Height. For
                // example, i = 3 gives Zhanbi and i = 4 gives Height.
                Assert.Equal(i <= 3 ? GameData.Instance.CA_GownDesign_Zhanbi : GameData.Instance.CA_GownDesign_Height, Bride.Animation.CurrAnimData);
                Assert.EndsWith("cm", GameHost.Find("Measure" + i + "/Value").GetComponent<Text>().text);
                // Entry i+1 must not exist until target i+1 is measured. For i = 5 the expression
                // yields null, because there is no sixth entry to check.
                Assert.Null(i < 5 ? GameHost.Find("Measure" + (i + 1)) : null);
                s.Run("wait 2");
            }
            Assert.Contains("Stage_2_start", s.Output);
            Assert.Null(GameHost.Find("Ruler"));
            Assert.NotNull(GameHost.Find("gowndesign_category_Sleeve"));
        }

        [Fact]
        public void TopBottomAndSleeveAreWornAndNextWaitsForTopAndBottom()
        {
            using var s = Enter();
            s.Run("tap Btn_Next", "wait 2");
            Tap(s, "gowndesign_top_002_color_001");
            Assert.Equal(2, Worn(DressCategory.Top).itemIndex);
            // With only a top worn, Next stays grey and tapping it does not start stage 3.
            Assert.True(NextGrey);
            Assert.DoesNotContain("Stage_3_start", s.Run("tap Btn_Next", "wait 1"));
            s.Run("tap gowndesign_category_Bottom", "wait 1.5");
            Tap(s, "gowndesign_bottom_002_color_001");
            Assert.Equal(2, Worn(DressCategory.Bottom).itemIndex);
            // Next is freed once both top and bottom are worn, before any sleeve, so the sleeve is
            // optional for moving on.
            Assert.False(NextGrey);
            s.Run("tap gowndesign_category_Sleeve", "wait 1.5");
            Tap(s, "gowndesign_sleeve_002_color_001");
            Assert.Equal(new[] { 2, 2, 2 }, new[] { Worn(DressCategory.Top), Worn(DressCategory.Bottom), Worn(DressCategory.Sleeve) }.Select(d => d.itemIndex));
            Assert.NotNull(GameHost.Find("gowndesign_category_Sleeve/Ok"));
        }

        [Fact]
        public void ASwatchSetsTheFabricOfTopAndBottomAndFreesNext()
        {
            using var s = AtFabric();
            Assert.True(NextGrey);
            // Cell 4 sets texture id 2 and color id 1, and both the top and the bottom procedural
            // materials get Input_Selection 5.
            TapCell("EmbroideryScroll", 4);
            Assert.Equal(new[] { 2, 1 }, new[] { GownDesignData.Instance.curTexId, GownDesignData.Instance.curColorId });
            foreach (DressCategory c in new[] { DressCategory.Top, DressCategory.Bottom })
            {
                var mat = (ProceduralMaterial)Bride.Dress.GetDressObject(c).GetComponentInChildren<SkinnedMeshRenderer>().sharedMaterial;
                Assert.Equal(5f, mat.GetProceduralFloat("Input_Selection"));
            }
            Assert.False(NextGrey);
            // start marks the log length, so the substring holds only what the next tap printed.
            // Cell 2 is locked: it prints the video request and leaves curTexId at 2.
            int start = s.Output.Length;
            TapCell("EmbroideryScroll", 2);
            Assert.Contains("ShowRV video: AllItems gowndesign_Fabric_3", s.Output.Substring(start));
            Assert.Equal(2, GownDesignData.Instance.curTexId);
        }

        [Fact]
        public void CorsageAndBeltAreWornButALockedOneOnlyOffersItsVideo()
        {
            using var s = AtFabric();
            TapCell("EmbroideryScroll", 0);
            s.Run("tap Btn_Next", "wait 2");
            // Corsage 101 in color 3 is locked: the tap prints its video request and nothing is
            // worn, so the slot's category is None.
            Assert.Contains("ShowRV video: AllItems gowndesign_Corsage_3", Tap(s, "gowndesign_corsage_101_color_003"));
            Assert.Equal(DressCategory.None, Worn(DressCategory.Corsage).category);
            Tap(s, "gowndesign_corsage_301_color_001");
            Assert.Equal(301, Worn(DressCategory.Corsage).itemIndex);
            s.Run("tap Btn_Next", "wait 2");
            Assert.Contains("ShowRV video: AllItems gowndesign_Belt_3", Tap(s, "gowndesign_belt_003_color_005"));
            Assert.Equal(DressCategory.None, Worn(DressCategory.Belt).category);
            Tap(s, "gowndesign_belt_002_color_004");
            // The worn belt is recorded as GownDesign type, Belt category, item 2, color 4.
            Assert.Equal(new CCDressItemData(DressType.GownDesign, DressCategory.Belt, 2, 4), Worn(DressCategory.Belt));
        }

        [Fact]
        public void TheEndingSavesTheDesignWithItsIconThenGroomFirstAndBrideWithThePlayerDesignTabAfter()
        {
            using var s = AtFabric();
            Finish(s);
            Assert.Equal(GameSceneID.Dress_Groom, GameData.Instance.CurSceneID);
            // Single requires exactly one saved design. Its values 2, 1, 1, 1 are AtFabric's top 2
            // and bottom 1 plus the texture and color ids from cell 0.
            GownDesignDressData first = GownDesignData.Instance.dressDataList.Single();
            Assert.Equal(new[] { 2, 1, 1, 1 }, new[] { first.topItemData.itemIndex, first.bottomItemData.itemIndex, first.texID, first.colorID });
            Assert.True(File.Exists(first.GetIconPath()));
            // The saved design must reach the game database file under the session's own data
            // folder.
            Assert.Contains("gown_design_data", File.ReadAllText(Path.Combine(s.DataPath, "persistent/DB/game.db")));

            // The first finished design leads to the groom's scene, and the second leads to the
            // bride's scene. There the grid holds a playerdesign cell for the design at position 0
            // and for the first design read earlier.
            DesignAgain(s);
            Assert.Equal(GameSceneID.Dress_Bride, GameData.Instance.CurSceneID);
            Assert.Equal(2, GownDesignData.Instance.dressDataList.Count);
            int icon = GownDesignData.Instance.dressDataList[0].iconIndex;
            Assert.NotNull(GameHost.Find("ItemScroll/Grid/playerdesign_" + icon));
            Assert.NotNull(GameHost.Find("ItemScroll/Grid/playerdesign_" + first.iconIndex));
        }

        [Fact]
        public void BackReturnsToTheStepBeforeAndHomeLeavesForTheMapInTheBrideDress()
        {
            using var s = AtFabric();
            TapCell("EmbroideryScroll", 0);
            s.Run("tap Btn_Back", "wait 2");
            // Back from fabric returns to the clothes step with bottom 1 still marked selected and
            // Next free. Next then returns to fabric with cell 0 still selected.
            Assert.NotNull(GameHost.Find("ItemScroll/Grid/gowndesign_bottom_001_color_001/Selected"));
            Assert.False(NextGrey);
            s.Run("tap Btn_Next", "wait 2");
            Assert.NotNull(GameHost.Find("EmbroideryScroll/Grid/gowndesign_fabric/Selected"));
            s.Run("tap Btn_Home", "wait 2");
            Assert.Equal(GameSceneID.Map, GameData.Instance.CurSceneID);
            // Home leaves for the map with the bride dress (Bridge type, Dress 1, color 1) back on
            // and no design saved.
            Assert.Equal(new CCDressItemData(DressType.Bridge, DressCategory.Dress, 1, 1), Worn(DressCategory.Dress));
            Assert.Empty(GownDesignData.Instance.dressDataList);
        }

        [Fact]
        public void AWornDesignKeepsItsFabricInANewSession()
        {
            // Keeps the first session's folder so that a second session can boot from what the
            // first one saved.
            string data;
            using (var s = AtFabric())
            {
                TapCell("EmbroideryScroll", 4);
                // This is Finish with swatch cell 4 instead of cell 0.
                s.Run("tap Btn_Next", "wait 2", "tap Btn_Next", "wait 2", "tap Btn_Next", "wait 5");
                DesignAgain(s);
                // Picks the cell at position 2 of the bride's item grid and confirms it with Next.
                TapCell("ItemScroll", 2);
                s.Run("tap Btn_Next", "wait 3");
                data = s.DataPath;
            }
            // The new session resets the game's static fields and boots from the saved folder, so
            // the Input_Selection of 5 (the value cell 4 gives) must come from saved data.
            using var again = new HostSession(data);
            GameMainController.EnterScene(GameSceneID.Dress_Bride);
            again.Run("wait 2");
            foreach (DressCategory c in new[] { DressCategory.Top, DressCategory.Bottom })
            {
                var mat = (ProceduralMaterial)Bride.Dress.GetDressObject(c).GetComponentInChildren<SkinnedMeshRenderer>().sharedMaterial;
                Assert.Equal(5f, mat.GetProceduralFloat("Input_Selection"));
            }
        }
    }
}
