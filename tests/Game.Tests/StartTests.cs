/*
 * Checks the cover page and the transition into the map. A listener on keepTransitionSignal stores
 * each flag together with Time.time. After Start and a return to the cover page, the test expects
 * the flags true, true, false, the last coming 0.09 to 0.17 seconds after the first, and the Start
 * animation playing again.
 */
using System.Collections.Generic;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void CoverPageShowsTheCoupleStartEntersTheMapHoldingTheTransitionATenthAndReturningPlaysStart()
        {
            using var s = new HostSession();
            Assert.Equal(GameSceneID.CoverPage, TabTale.Zenmenia.GameData.Instance.CurSceneID);
            Assert.Equal("CoverPage", GameHost.Find("player_prefabs").transform.parent.name);
            Assert.Equal("CoverPage", GameHost.Find("groom_prefabs").transform.parent.name);
            var keeps = new List<bool>();
            var times = new List<float>();
            // The listener is attached before Start is tapped so that the first signal is
            // captured.
            GameMainController.Instance.keepTransitionSignal.AddListener(k => { keeps.Add(k); times.Add(Time.time); });
            s.Run("tap Start", "wait 1");
            Assert.Equal(GameSceneID.Map, TabTale.Zenmenia.GameData.Instance.CurSceneID);
            GameMainController.EnterScene(GameSceneID.CoverPage);
            s.Run("wait 0.5");
            Assert.Equal(new[] { true, true, false }, keeps);
            Assert.InRange(times[2] - times[0], 0.09f, 0.17f);
            Assert.True(GameHost.Find("Start").GetComponent<Animation>().isPlaying);
        }
    }
}
