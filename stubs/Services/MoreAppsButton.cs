// Stand-in for the platform's more-apps button: nothing to show, so it only logs whether the game
// asked for it shown or hidden.
using UnityEngine;

namespace TabTale
{
    public static class MoreAppsButton
    {
        public static void ShowOrHide(bool show)
        {
            Debug.Log("More apps: " + (show ? "shown" : "hidden"));
        }
    }
}
