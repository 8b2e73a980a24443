using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartShowsTheCoverPageAndItsStartButtonEntersTheMap()
        {
            using var s = new HostSession();
            Assert.Equal(GameSceneID.CoverPage, TabTale.Zenmenia.GameData.Instance.CurSceneID);
            Assert.NotNull(GameHost.Find("Start"));
            s.Run("tap Start", "wait 1");
            Assert.Equal(GameSceneID.Map, TabTale.Zenmenia.GameData.Instance.CurSceneID);
        }
    }
}
