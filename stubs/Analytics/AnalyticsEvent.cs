// Stand-in for Unity Analytics (UnityEngine.Analytics), not the real service: it only logs the event.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public static class AnalyticsEvent
    {
        public static void Custom(string eventName, IDictionary<string, object> eventData = null)
        {
            string line = "Analytics: " + eventName;
            if (eventData != null)
            {
                foreach (KeyValuePair<string, object> pair in eventData)
                {
                    line += " " + pair.Key + "=" + pair.Value;
                }
            }
            Debug.Log(line);
        }
    }
}
