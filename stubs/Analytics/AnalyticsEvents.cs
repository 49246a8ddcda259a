// Stand-in for the game's analytics service (AnalyticsEvents): nothing is sent anywhere; an event is
// only written to the log. The fields are the event name prefixes the callers add a level number to.
using UnityEngine;

public static class AnalyticsEvents
{
    public static string m_PlayingOnLevel = "playing_on_level_";
    public static string m_RestartLevel = "restart_level_";

    public static void SendEvent(string eventName)
    {
        Debug.Log("Analytics event: " + eventName);
    }
}
