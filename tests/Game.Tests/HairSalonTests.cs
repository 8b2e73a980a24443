/*
 * Plays the hair salon through the host: shampoo, shower, dryer, bug hunt, dye and comb, then Next
 * into make-up. Enter pays for the salon product before entering the scene. Done brings the salon
 * to a later step by rubbing the tool for each step up to Shower and dispatching the next-step
 * signal for the others. Rub simulates a finger drag with InputSim and advances the engine loop
 * one frame at a time. At and Shown find objects by name, and Hair reads the renderer of the main
 * character's worn hair.
 */
using Host;
using strange.extensions.context.impl;
using TabTale;
using TabTale.Plugins.Ads;
using TabTale.Zenmenia;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Game.Tests
{
    public class HairSalonTests
    {
        private static bool Shown(string name)
        {
            return GameHost.Find(name) != null;
        }

        // The salon, bought by the test's own call to the billing stand-in.
        private static HostSession Enter()
        {
            var s = new HostSession();
            // Paid before the scene is entered, so the salon opens as bought.
            HostSession.Pay(GameProductID.HairSalon);
            GameMainController.EnterScene(GameSceneID.HairSalon);
            s.Run("wait 1");
            return s;
        }

        // The shampoo and shower tools are rubbed on the hair; the later steps, tried by their own
        // tests, the test ends as their tools would.
        private static void Done(HostSession s, params HairSalonStepType[] steps)
        {
            foreach (HairSalonStepType step in steps)
            {
                // Relies on the enum's declared order: steps up to Shower are rubbed with the
                // object named step + "Tool", for example ShampooTool, and later steps get the
                // signal.
                if (step <= HairSalonStepType.Shower)
                    Rub(s, step + "Tool", At("HairCollider"), 40);
                else
                    HostSession.Get<HairSalonToNextStepSignal>().Dispatch(step);
                // Each step gets 1.2 seconds to finish before the next one starts.
                s.Run("wait 1.2");
            }
        }

        private static Vector2 At(string name)
        {
            return EventSystem.ScreenCenterOf(GameHost.Find(name));
        }

        // Drags a tool onto a point (a short first move starts the drag, as a finger does) and rubs
        // it there for some frames.
        private static void Rub(HostSession s, string tool, Vector2 to, int frames)
        {
            Vector2 from = At(tool);
            // One frame passes between the press and the 6-pixel move that starts the drag.
            InputSim.Down(from);
            EngineLoop.Step();
            InputSim.Move(from + new Vector2(0, 6));
            for (int i = 1; i <= frames; i++)
            {
                // Frames 1 to 4 each cover a quarter of the way, so i = 2 lands at the midpoint.
                // After that the point jiggles 4 pixels right on even frames and 4 pixels left on
                // odd ones.
                InputSim.Move(i <= 4 ? Vector2.Lerp(from, to, i / 4f) : to + new Vector2(i % 2 == 0 ? 4 : -4, 0));
                EngineLoop.Step();
            }
            // The release happens at the target, followed by half a second for its effects.
            InputSim.Up(to);
            s.Run("wait 0.5");
        }

        private static Renderer Hair()
        {
            return CCCharacterManager.Instance.MainCharacter.Dress.GetDressObject(DressCategory.Hair).GetComponentInChildren<Renderer>();
        }

        [Fact]
        public void EnteringMakesTheHairMessyShowsTheFirstToolAndHidesNext()
        {
            using var s = Enter();
            // Entering swaps in the messyhair material and shows the messy hair object. Only the
            // shampoo tool is offered, and no popup is open.
            Assert.Contains("messyhair_001", Hair().sharedMaterial.name);
            Assert.True(CCCharacterManager.Instance.MainCharacter.Dress.body.m_MessyHair.activeSelf);
            Assert.True(Shown("ItemPanel/Shampoo"));
            Assert.False(Shown("Dryer"));
            Assert.False(Shown("Btn_Next"));
            Assert.False(GameMainController.Instance.isPopupShowing);
        }

        [Fact]
        public void TheDryerClearsTheWaterDropsAndThenTheBugCombShows()
        {
            using var s = Enter();
            Done(s, HairSalonStepType.Shampoo, HairSalonStepType.Shower);
            Assert.False(CCCharacterManager.Instance.MainCharacter.Dress.body.m_MessyHair.activeSelf);
            Assert.True(Shown("Dryer"));
            // Drying one Pao point hides it and water0, while water1 stays until its own point is
            // dried.
            Rub(s, "Dryer", At("Pao0"), 20);
            Assert.False(Shown("Pao0"));
            Assert.False(Shown("water0"));
            Assert.True(Shown("water1"));
            Rub(s, "Dryer", At("Pao1"), 20);
            Rub(s, "Dryer", At("Pao2"), 20);
            // The extra wait lets the dryer leave before the bug comb is checked.
            s.Run("wait 1.5");
            Assert.False(Shown("Dryer"));
            Assert.True(Shown("BugComb"));
            Assert.True(Hair().gameObject.activeInHierarchy);
        }

        [Fact]
        public void ARepeatedStartLetsTheMovingHairGoOnToItsLoop()
        {
            using var s = Enter();
            Done(s, HairSalonStepType.Shampoo);
            GameObject hair = GameHost.Find("moveHair(Clone)");
            HairMoveAnimationControl control = hair.GetComponent<HairMoveAnimationControl>();
            // beginStart is called twice, 0.6 seconds apart. Afterwards movehair_loop must be the
            // only enabled state in the Animation.
            control.beginStart();
            s.Run("wait 0.6");
            control.beginStart();
            s.Run("wait 0.6");
            foreach (AnimationState state in hair.GetComponent<Animation>())
                Assert.Equal(state.name == "movehair_loop", state.enabled);
        }

        [Fact]
        public void TheBugCombOpensTheHuntAndTappingTheFourBugsEndsTheStep()
        {
            using var s = Enter();
            // Direr is spelled as the enum names it.
            Done(s, HairSalonStepType.Shampoo, HairSalonStepType.Shower, HairSalonStepType.Direr);
            Rub(s, "BugComb", At("HairCollider"), 40);
            Assert.True(Shown("HairSalonFindBug"));
            for (int i = 1; i <= 4; i++)
                s.Run("tap Bug" + i + "/bug", "wait 0.5");
            Assert.Equal(4, HairSalonData.Instance.hitBugs);
            // The wait lets the hunt close, after which the dye tab opens with Dye_2 offered.
            s.Run("wait 1.5");
            Assert.False(Shown("HairSalonFindBug"));
            Assert.False(Shown("BugComb"));
            Assert.True(Shown("Dye_2"));
            Assert.True(Shown("Tab_Dye/On"));
        }

        [Fact]
        public void AHuntLeftByTheBackKeyStartsAgainWithAllFourBugs()
        {
            using var s = Enter();
            Done(s, HairSalonStepType.Shampoo, HairSalonStepType.Shower, HairSalonStepType.Direr);
            Rub(s, "BugComb", At("HairCollider"), 40);
            // The back key mid-hunt closes it after two bugs. The next combing reopens it, and two
            // more taps do not end it, so the count has started again from zero.
            s.Run("tap Bug1/bug", "tap Bug2/bug", "wait 1", "back", "wait 1");
            Assert.False(Shown("HairSalonFindBug"));
            Rub(s, "BugComb", At("HairCollider"), 40);
            s.Run("tap Bug1/bug", "tap Bug2/bug", "wait 1.5");
            Assert.True(Shown("HairSalonFindBug"));
            Assert.True(Shown("BugComb"));
        }

        [Fact]
        public void ALockedDyeOffersTheVideoAndAWatchedOneDyesTheHairThenTheTabsSwitchToolsAndADragAwayFromTheHairWinsNothing()
        {
            using var s = Enter();
            Done(s, HairSalonStepType.Shampoo, HairSalonStepType.Shower, HairSalonStepType.Direr, HairSalonStepType.Bacteria_comb);
            s.Run("tap Dye_3");
            Assert.Contains("ShowRV video: AllItems HairSalonDye_index_3", s.Output);
            Assert.True(Shown("Dye_3/Lock"));
            // The watched video unlocks Dye_3 on the next tap.
            HostSession.Get<RewardedVideoService>().WatchNextVideo();
            s.Run("tap Dye_3");
            Assert.False(Shown("Dye_3/Lock"));
            Rub(s, "Dye_3", At("HairCollider"), 50);
            Color c = CCCharacterManager.Instance.MainCharacter.Dress.GetDressItem(DressCategory.Hair).hairColor;
            // The dye gives a hair color with r above 0.7 and g and b below 0.1, and the same
            // color is set as the material's _Discolor.
            Assert.True(c.r > 0.7f && c.g < 0.1f && c.b < 0.1f);
            Assert.Equal(c, Hair().sharedMaterial.GetColor("_Discolor"));
            s.Run("wait 1.5");
            Assert.True(Shown("Comb_1"));
            Assert.False(Shown("Dye_3"));
            s.Run("tap Tab_Dye", "wait 1.5");
            Rub(s, "Dye_3", At("HairCollider"), 25);
            s.Run("wait 1.5", "tap Tab_Dye", "wait 1.5");
            // A drag to a point away from the hair wins nothing: Dye_3 stays offered and the step
            // does not move on.
            Rub(s, "Dye_3", new Vector2(100, 700), 20);
            s.Run("wait 1.5");
            Assert.True(Shown("Dye_3"));
            s.Run("tap Tab_Comb", "wait 1.5");
            Assert.True(Shown("Comb_2"));
        }

        /// <summary>
        /// Shared by the last two tests: every step up to and including Dye is done, then Comb_2 is
        /// rubbed on the hair.
        /// </summary>
        private static HostSession Combed()
        {
            var s = Enter();
            Done(s, HairSalonStepType.Shampoo, HairSalonStepType.Shower, HairSalonStepType.Direr, HairSalonStepType.Bacteria_comb, HairSalonStepType.Dye);
            Rub(s, "Comb_2", At("HairCollider"), 40);
            return s;
        }

        [Fact]
        public void CombingSetsTheHairstyleAndCompletesTheSalonAndAShortCombOfItLetsHerPoseAgain()
        {
            using var s = Combed();
            Assert.Equal(2, CCCharacterManager.Instance.MainCharacter.Dress.GetDressItem(DressCategory.Hair).itemIndex);
            Assert.Equal(2, HairSalonData.Instance.currentHireType);
            Assert.True(Shown("Btn_Next"));
            // Completing the salon sets winIncrease to the base value.
            Assert.Equal(HairSalonData.baseWinIncrease, HairSalonData.Instance.winIncrease);
            s.Run("wait 1");
            // A 10-frame comb is the short comb. The pose is then polled every 0.1 seconds, at
            // most 40 times (about 4 seconds).
            Rub(s, "Comb_2", At("HairCollider"), 10);
            bool posed = false;
            for (int i = 0; i < 40 && !posed; i++)
            {
                s.Run("wait 0.1");
                posed = CCCharacterManager.Instance.MainCharacter.Animation.CurrAnimData == GameData.Instance.CA_Salon_Zhaojingzi;
            }
            Assert.True(posed);
        }

        [Fact]
        public void NextRecordsTheProgressRestoresTheHairAndEntersMakeUp()
        {
            using var s = Combed();
            s.Run("tap Btn_Next", "wait 1");
            Assert.Equal(GameSceneID.MakeUp, GameData.Instance.CurSceneID);
            Assert.True(Shown("MakeUp"));
            // Progress is 3/6 = 0.5, compared to 3 decimal places.
            Assert.Equal(3f / 6f, WeddingScoreData.Instance.GetProgress(GameSceneID.HairSalon), 3);
            // Next takes the messy hair material off again and leaves the hair visible.
            Assert.DoesNotContain("messyhair", Hair().sharedMaterial.name);
            Assert.True(Hair().gameObject.activeInHierarchy);
            Assert.False(CCCharacterManager.Instance.MainCharacter.Dress.body.m_MessyHair.activeSelf);
        }
    }
}
