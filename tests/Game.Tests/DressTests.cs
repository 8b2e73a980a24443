/*
 * Checks the bride and groom dress-up scenes through a host session. It covers their category tabs
 * and item lists, wearing and saving items, locks that ask for a video or the store, colour
 * swatches, saved gown designs, camera control by drag and pinch, and the move to the next scene.
 * Items are reached by name through GameHost.Find and the simulated commands. Tab instead taps a
 * category by its index in CategoryScroll/Grid. Worn and Saved read back the result: what the main
 * character's dress reports for a category, and the string stored under character_dress_Bridge.
 */
using System.IO;
using System.Linq;
using Host;
using TabTale.Zenmenia;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class DressTests
    {
        private static HostSession Enter(GameSceneID id)
        {
            var s = new HostSession();
            GameMainController.EnterScene(id);
            s.Run("wait 2");
            return s;
        }

        private static Transform Grid(string scroll)
        {
            return GameHost.Find(scroll + "/Grid").transform;
        }

        private static string[] Icons()
        {
            // Each tab child needs an Icon child with an Image. The sprite names give the tab
            // order, and the tapped tab's name gains _xz, as the tab test checks.
            return Grid("CategoryScroll").Cast<Transform>().Select(t => t.Find("Icon").GetComponent<Image>().sprite.name).ToArray();
        }

        private static void Tab(int i)
        {
            // Taps the tab's screen centre directly instead of by name, then runs the engine for 1
            // s before any assertion.
            GameHost.Tap(EventSystem.ScreenCenterOf(Grid("CategoryScroll").GetChild(i).gameObject));
            EngineLoop.Run(1f);
        }

        private static CCCharacterControl Bride
        {
            get { return CCCharacterManager.Instance.MainCharacter; }
        }

        private static CCDressItemData Worn(DressCategory c)
        {
            return Bride.Dress.GetDressItem(c);
        }

        private static string Saved
        {
            // Worn items appear here as Type,Category,Item,Colour entries, such as
            // Bridge,Dress,2,5.
            get { return GameData.Instance.recordStateModel.GetString("character_dress_Bridge"); }
        }

        [Fact]
        public void BrideAndGroomScenesBuildTheirTabsAndFirstList()
        {
            using (var s = Enter(GameSceneID.Dress_Bride))
            {
                Assert.Equal(new[] { "predesigned_xz", "playerdesigned", "veil", "shoes", "jewelry", "glove", "bouquets" },
                    Icons().Select(n => n.Substring("dressup_icon_girl_".Length)));
                Assert.Equal(50, Grid("ItemScroll").childCount);
                // The first tab lists 50 dresses, starting with dress 1 in colour 5.
                Assert.Equal("bridge_dress_001_color_005", Grid("ItemScroll").GetChild(0).name);
                Assert.NotNull(GameHost.Find("character_rotate_arrow"));
            }
            using (var s = Enter(GameSceneID.Dress_Groom))
            {
                // Entering the groom scene leaves the bride inactive.
                Assert.False(Bride.gameObject.activeInHierarchy);
                CCCharacterControl groom = GameHost.Find("groom_prefabs").GetComponent<CCCharacterControl>();
                // The groom starts with item 1 in each of the four categories listed.
                Assert.Equal(new[] { "Hair,1", "Suit,1", "Body,1", "Shoes,1" }, groom.Dress.GetDressData().Select(d => d.category + "," + d.itemIndex));
                Assert.Equal(new[] { "hairs_xz", "skins", "suits", "tie", "shoses" }, Icons().Select(n => n.Substring("dressup_icon_boy_".Length)));
                Assert.Equal(24, Grid("ItemScroll").childCount);
                string played = "";
                // The handler appends each played animation name, so the 4 s wait can be checked
                // for the standby animation.
                groom.Animation.m_OnPlayAnimation += d => played += d.AnimName + ";";
                s.Run("wait 4");
                Assert.Contains("groom_dress_standby", played);
            }
        }

        [Fact]
        public void TabRebuildsTheListInOrderWithLocksAndTheActiveTabIsIgnored()
        {
            using var s = Enter(GameSceneID.Dress_Bride);
            Tab(2);
            Transform grid = Grid("ItemScroll");
            Assert.Equal(24, grid.childCount);
            Assert.Equal("veil_xz", Icons()[2].Substring("dressup_icon_girl_".Length));
            bool[] locked = grid.Cast<Transform>().Select(t => t.GetComponentInChildren<DressButtonState>() != null).ToArray();
            // The veil list has 24 entries. A DressButtonState child marks a locked one, and the
            // first seven follow the pattern given.
            Assert.Equal(new[] { false, false, true, true, false, true, true }, locked.Take(7));
            // Item four's lock has foreverLock set.
            Assert.True(grid.GetChild(3).GetComponentInChildren<DressButtonState>().foreverLock);
            Transform first = grid.GetChild(0);
            Tab(2);
            // Tapping the tab already open keeps the same first child object, so the list was not
            // rebuilt.
            Assert.Same(first, Grid("ItemScroll").GetChild(0));
            Tab(0);
            Assert.Equal(50, Grid("ItemScroll").childCount);
        }

        [Fact]
        public void ItemIsWornSavedAndTakenOffAndLockedItemsOfferTheirUnlock()
        {
            using var s = Enter(GameSceneID.Dress_Bride);
            s.Run("tap bridge_dress_002_color_005");
            // Dress 2 in colour 5 is worn, saved and marked Selected.
            Assert.Equal(new CCDressItemData(DressType.Bridge, DressCategory.Dress, 2, 5), Worn(DressCategory.Dress));
            Assert.Contains("Bridge,Dress,2,5", Saved);
            Assert.True(GameHost.Find("bridge_dress_002_color_005/Selected").activeSelf);
            s.Run("tap bridge_dress_002_color_005");
            // A second tap on the worn item takes it off, falling back to dress 1, and Find no
            // longer returns its Selected marker.
            Assert.Equal(1, Worn(DressCategory.Dress).itemIndex);
            Assert.Null(GameHost.Find("bridge_dress_002_color_005/Selected"));
            Assert.Contains("ShowRV video: AllItems Bridge_Dress_3", s.Run("tap bridge_dress_003_color_005"));
            Assert.Contains("ShowRV store: AllItems Bridge_Dress_4", s.Run("tap bridge_dress_004_color_001"));
            // Dress 3 offers a video and dress 4 the store, and neither is put on.
            Assert.Equal(1, Worn(DressCategory.Dress).itemIndex);
        }

        [Fact]
        public void SwatchRecoloursTheWornItemUnlessLocked()
        {
            using var s = Enter(GameSceneID.Dress_Bride);
            s.Run("tap bridge_dress_002_color_005", "tap Color1");
            // Color1 recolours the worn dress 2, so only the last field changes, from 5 to 1.
            Assert.Equal(new CCDressItemData(DressType.Bridge, DressCategory.Dress, 2, 1), Worn(DressCategory.Dress));
            Assert.Contains("Bridge,Dress,2,1", Saved);
            Assert.Contains("ShowRV video: AllItems Dress_index_2_color_2", s.Run("tap Color2"));
            // Colour 2 for dress 2 is locked and asks for a video, and the dress keeps colour 1.
            Assert.Equal(1, Worn(DressCategory.Dress).colorIndex);
        }

        [Fact]
        public void SavedDesignIsListedAndPutOn()
        {
            // A bare session with no scene entered, so the design can be stored before the dress
            // scene reads it.
            using var s = new HostSession();
            // Local helper: every part is a gown-design item in colour 1.
            CCDressItemData Item(DressCategory c, int i) => new CCDressItemData(DressType.GownDesign, c, i, 1);
            // The last argument, 77, matches the id used for the icon path and the playerdesign_77
            // entry.
            var design = new GownDesignDressData(Item(DressCategory.Top, 3), Item(DressCategory.Bottom, 4), Item(DressCategory.Belt, 2),
                Item(DressCategory.Corsage, 5), Item(DressCategory.Sleeve, 6), 2, 3, 77);
            string icon = CharacterSnapshotControl.PlayerDesignIconPath(77, SnapShotPathModel.Write);
            // A 4 by 4 PNG gives the list an icon file to load from that path.
            File.WriteAllBytes(icon, new Texture2D(4, 4).EncodeToPNG());
            GownDesignData.Instance.AddDesignData(design);
            // curDress is cleared, so the final equality shows that the tap put this design back
            // on.
            GownDesignData.Instance.curDress = default(GownDesignDressData);
            // The database file must mention gown_design_data, showing that AddDesignData wrote it
            // to disk.
            Assert.Contains("gown_design_data", File.ReadAllText(Path.Combine(s.DataPath, "persistent/DB/game.db")));
            GameMainController.EnterScene(GameSceneID.Dress_Bride);
            s.Run("wait 2");
            Tab(1);
            // The player-design tab lists the go-to-design button first, then the stored design.
            Assert.Equal(new[] { "dress_gotodesignbutton", "playerdesign_77" }, Grid("ItemScroll").Cast<Transform>().Select(t => t.name));
            Assert.Equal("playerdesign_77", GameHost.Find("playerdesign_77/Icon").GetComponent<Image>().sprite.texture.name);
            s.Run("tap playerdesign_77");
            // Wearing a design leaves the whole-dress slot at None.
            Assert.Equal(DressCategory.None, Worn(DressCategory.Dress).category);
            // The indexes follow the constructor: top 3, bottom 4, belt 2, corsage 5 and sleeve 6,
            // read here in the order Top, Bottom, Corsage, Belt, Sleeve.
            Assert.Equal(new[] { 3, 4, 5, 2, 6 }, new[] { DressCategory.Top, DressCategory.Bottom, DressCategory.Corsage, DressCategory.Belt, DressCategory.Sleeve }
                .Select(c => Worn(c).itemIndex));
            // The cast requires the worn top to use a ProceduralMaterial.
            var top = (ProceduralMaterial)Bride.Dress.GetDressObject(DressCategory.Top).GetComponentInChildren<SkinnedMeshRenderer>().material;
            Assert.Equal(7f, top.GetProceduralFloat("Input_Selection"));
            Assert.True(design == GownDesignData.Instance.curDress);
        }

        [Fact]
        public void DragRotatesAndPinchZoomsWithinBounds()
        {
            using var s = Enter(GameSceneID.Dress_Bride);
            Transform cam = Camera.main.transform;
            float y = Bride.transform.eulerAngles.y;
            s.Run("swipe 500 300 600 300");
            // Started carries the first 12.5 px; the seven updates after it turn 0.3 degrees a pixel.
            Assert.Equal(y - 0.3f * 87.5f, Bride.transform.eulerAngles.y, 2);
            // The drag removes the rotate-arrow hint shown on entry.
            Assert.Null(GameHost.Find("character_rotate_arrow"));
            s.Run("swipe 500 300 500 600");
            // A 300 px upward swipe leaves the camera at height 1.497.
            Assert.Equal(1.497f, cam.position.y, 3);
            s.Run("pinch 683 384 100 900");
            // The pinch moves the camera to the fixed position (0.34, 1.55, -1.12).
            Assert.Equal(new Vector3(0.34f, 1.55f, -1.12f), cam.position);
            s.Run("swipe 500 300 500 400");
            // The 100 px swipe counts 87.5 px, as the turn does. Each counted pixel moves the
            // camera 0.08 times one frame time, so the height drops from 1.55 by 87.5 * FrameTime
            // * 0.08.
            Assert.Equal(1.55f - 87.5f * EngineLoop.FrameTime * 0.08f, cam.position.y, 3);
            s.Run("swipe 500 100 500 700");
            // A 600 px swipe leaves the camera at height 0.44.
            Assert.Equal(0.44f, cam.position.y, 3);
            s.Run("pinch 683 384 900 100");
            // Pinching with the last two numbers swapped moves the camera to (0.241, 1.497, 0.67).
            Assert.Equal(new Vector3(0.241f, 1.497f, 0.67f), cam.position);
            // No tab leads to the accessory category; its click signal does.
            HostSession.Get<DressSceneCategoryBtnClick>().Dispatch(DressCategory.Acessory);
            s.Run("wait 1", "pinch 683 384 100 200");
            // In the accessory category, the pinch puts the camera at x 0.55.
            Assert.Equal(0.55f, cam.position.x, 3);
        }

        [Fact]
        public void NextSnapshotsScoresAndEntersTheNextScene()
        {
            using var s = Enter(GameSceneID.Dress_Bride);
            s.Run("tap bridge_dress_002_color_005");
            Tab(2);
            s.Run("tap Btn_Next", "wait 1");
            Assert.True(File.Exists(CharacterSnapshotControl.WeddingBookSnapPath(GameSceneID.Dress_Bride, SnapShotPathModel.Read)));
            Assert.Equal(1f / 7f, WeddingScoreData.Instance.GetProgress(GameSceneID.Dress_Bride), 4);
            // Next writes the bride's wedding-book snapshot, sets her scene's progress to one
            // seventh and moves on to HairSalon.
            Assert.Equal(GameSceneID.HairSalon, GameData.Instance.CurSceneID);
        }

        [Fact]
        public void RandomDressWithRemoveTakesItemOneForACategoryWithoutItems()
        {
            // Shoes have no count in gown design; no command reaches the method, so the test calls it.
            var dress = DressData.Instance.GetRandomDressDataWithRemove(DressType.GownDesign, new System.Collections.Generic.List<CCDressItemData>());
            // Single throws unless exactly one Shoes entry exists, so the call must produce
            // exactly one, with item 1.
            Assert.Equal(1, dress.Single(d => d.category == DressCategory.Shoes).itemIndex);
        }

        [Fact]
        public void TakingOffTheWornBouquetDoesNotThrow()
        {
            using var s = Enter(GameSceneID.Dress_Bride);
            Tab(6);
            s.Run("tap bridge_bouquets_001_color_001");
            // Tab 6 holds the bouquets, and the worn bouquet's particle system plays.
            Assert.True(Bride.Dress.GetDressObject(DressCategory.Bouquets).GetComponentInChildren<ParticleSystem>().isPlaying);
            string log = s.Run("tap bridge_bouquets_001_color_001");
            Assert.DoesNotContain("Exception", log);
            // The second tap takes the bouquet off. The log shows no exception, and the save
            // string no longer names Bouquets.
            Assert.DoesNotContain("Bouquets", Saved);
        }
    }
}
