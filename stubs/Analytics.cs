// Stand-in for UnityEngine.Analytics (Unity Analytics service): custom events are recorded in a list instead of being sent.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok
    }

    public static class Analytics
    {
        /// <summary>Every event sent, in order: its name and a copy of its parameters (empty when none).</summary>
        public static readonly List<(string name, Dictionary<string, object> parameters)> Events =
            new List<(string name, Dictionary<string, object> parameters)>();

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            var parameters = eventData == null
                ? new Dictionary<string, object>()
                : new Dictionary<string, object>(eventData);
            Events.Add((customEventName, parameters));
            return AnalyticsResult.Ok;
        }
    }
}
