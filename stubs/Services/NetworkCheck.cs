// Stand-in for the plug-in's network check: answers from the machine's network interfaces.
using System.Net.NetworkInformation;
using UnityEngine;

namespace TabTale
{
    public class NetworkCheck
    {
        public bool HasInternetConnection()
        {
            return NetworkInterface.GetIsNetworkAvailable();
        }

        public void ShowNoConnectionPopup()
        {
            Debug.Log("NetworkCheck: no internet connection");
        }
    }
}
