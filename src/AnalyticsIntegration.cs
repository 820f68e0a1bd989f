/*
 * Sends a named custom event to Unity Analytics, with no parameters.
 */
using UnityEngine.Analytics;

public static class AnalyticsIntegration
{
    public static void LogEvent(string name)
    {
        Analytics.CustomEvent(name);
    }
}
