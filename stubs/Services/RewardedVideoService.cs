// Stand-in for the rewarded-video ads plug-in: no video plays, so every offer answers that none
// was watched, unless a test's own WatchNextVideo call says the next one is.
using System;
using UnityEngine;

namespace TabTale.Plugins.Ads
{
    public class RewardedVideoService
    {
        private bool m_WatchNext;

        public void ShowRV(string pKey, Action<bool> pDone)
        {
            bool tWatched = m_WatchNext;
            m_WatchNext = false;
            Debug.Log("RewardedVideo: " + pKey + (tWatched ? " watched" : " not watched"));
            pDone(tWatched);
        }

        public void WatchNextVideo()
        {
            m_WatchNext = true;
        }
    }
}
