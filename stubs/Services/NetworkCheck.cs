// Stand-in for the plug-in's network check: always connected, the same on every machine.
using UnityEngine;

namespace TabTale
{
    public class NetworkCheck
    {
        public bool HasInternetConnection()
        {
            return true;
        }

        public void ShowNoConnectionPopup()
        {
            Debug.Log("NetworkCheck: no internet connection");
        }
    }
}
