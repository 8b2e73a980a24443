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
            try
            {
                GameMainController.EnterScene(GameSceneID.WeddingCeremony);
                s.Run("wait 3", "tap Btn_Next", "wait 2", "tap Dress_003", "tap Btn_Next", "wait 8", "tap Ring_003", "tap Btn_Next", "wait 7");
                s.Run("swipe 683 384 480 100", "wait 2", "swipe 683 384 880 100", "wait 1.5", "tree Canvas_Shot", "tap Btn_Shot", "wait 3", "tree Canvas_Shot");
                Debug.Log("ts " + Time.timeScale);
                s.Run("tap Btn_Download", "wait 1");
                Debug.Log("ts " + Time.timeScale);
                s.Run("wait 6", "tree Wedding_Score", "tap Btn_Sure", "wait 2");
            }
            finally { File.WriteAllText("/tmp/wedding/out.txt", s.Output); }
        }
    }
}
