// Stand-in for the analytics service (a plain stand-in): logs the events that it is given.
using System.Collections.Generic;
using UnityEngine;

namespace TabTale.Analytics
{
    public class AnalyticsService
    {
        /// <summary>
        /// pTimed is ignored here: no timer starts, so EndLogEvent reports no duration the way a
        /// timed event would.
        /// </summary>
        public void LogEvent(string pEventName, Dictionary<string, object> pData, bool pTimed)
        {
            Debug.Log("Analytics: " + pEventName + Describe(pData));
        }

        public void EndLogEvent(string pEventName, Dictionary<string, object> pData)
        {
            Debug.Log("Analytics end: " + pEventName + Describe(pData));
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
