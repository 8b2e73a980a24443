// Stand-in for the analytics service (a plain stand-in): keeps and logs the events that it is given.
using System.Collections.Generic;
using UnityEngine;

namespace TabTale.Analytics
{
    public class AnalyticsService
    {
        public readonly List<string> Events = new List<string>();

        public void LogEvent(string pEventName, Dictionary<string, object> pData, bool pTimed)
        {
            Keep("Analytics: " + pEventName + Describe(pData));
        }

        public void EndLogEvent(string pEventName, Dictionary<string, object> pData)
        {
            Keep("Analytics end: " + pEventName + Describe(pData));
        }

        private void Keep(string pEvent)
        {
            Events.Add(pEvent);
            Debug.Log(pEvent);
        }

        private static string Describe(Dictionary<string, object> pData)
        {
            if (pData == null || pData.Count == 0)
                return "";
            var tParts = new List<string>();
            foreach (KeyValuePair<string, object> tPair in pData)
                tParts.Add(tPair.Key + "=" + tPair.Value);
            return " {" + string.Join(", ", tParts) + "}";
        }
    }
}
