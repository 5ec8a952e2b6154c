// Stand-in for the analytics facade the game calls (Bossalytics): records the session starts and
// the events with their payloads, in order, and logs each; nothing is sent anywhere.
using System.Collections.Generic;
using UnityEngine;

public static class Bossalytics
{
    /// <summary>What was sent: ("start-session", null) for a session start, else the event's name and payload.</summary>
    public static readonly List<KeyValuePair<string, Dictionary<string, string>>> Recorded = new List<KeyValuePair<string, Dictionary<string, string>>>();

    public static void StartSession(string userId, string version)
    {
        Record("start-session", null);
    }

    public static void SendEvent(string name, Dictionary<string, string> payload = null)
    {
        Record(name, payload == null ? null : new Dictionary<string, string>(payload));
    }

    static void Record(string name, Dictionary<string, string> payload)
    {
        Recorded.Add(new KeyValuePair<string, Dictionary<string, string>>(name, payload));
        Debug.Log("Analytics: " + name + (payload == null ? "" : " " + MiniJSON.jsonEncode(payload)));
    }
}
