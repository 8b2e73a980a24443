// Stand-in for the more-apps shelf downloader: its address is a placeholder, so nothing is fetched
// and no icon is ever handed to the display.
using System.Collections;
using UnityEngine;

namespace RenreRia.EmbeddedAdvertising
{
    public static class TallenorAppShelfIconController
    {
        public delegate IEnumerator ImageDisplayCoroutneFunc(Texture2D pTexture);

        public static ImageDisplayCoroutneFunc DisplayAdCoroutneFunc;

        public static void InitAd(string pUrl)
        {
            Debug.Log("AppShelf: nothing fetched from " + pUrl);
        }
    }
}
