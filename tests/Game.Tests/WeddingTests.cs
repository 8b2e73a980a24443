using System.IO;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class WeddingTests
    {
        [Fact]
        public void WeddingExplore()
        {
            using var s = new HostSession();
            GameMainController.EnterScene(GameSceneID.WeddingCeremony);
            s.Run("wait 3", "tree Canvas_Venue", "tap Arches_001", "wait 1", "tree Arches", "tap Arches_002", "tap Category_Musics", "tree Content", "tap Btn_Next", "tap Btn_Next", "wait 3", "tap Dress_001", "tap Dress_003", "tree FlowerGirlRoot", "tap Btn_Next", "wait 8", "tree Canvas_SelectRing", "tap Ring_002", "tap Ring_003", "tap Btn_Next", "wait 4", "tree MainCharacterRoot", "wait 3");
            File.WriteAllText("/tmp/wedding/out.txt", s.Output);
        }
    }
}
