/*
 * Holds one play of a level: venue, mode, score, unlocked items and start time. Duration measures
 * from the construction-time StartTime whether or not Begin or End were called. IsRunning changes
 * only through Begin and End.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelSession
{
    public float StartTime;

    public LTScore Score = new LTScore();

    public List<string> UnlockedItems;

    public LevelSession(LTVenue venue, LTGameMode mode)
    {
        LTVenue = venue;
        GameMode = mode;
        // StartTime comes from Time.time at construction, so Duration counts any time before
        // Begin.
        StartTime = Time.time;
    }

    public LTVenue LTVenue
    {
        get;
        private set;
    }

    public LTGameMode GameMode
    {
        get;
        set;
    }

    public bool IsRunning
    {
        get;
        private set;
    }

    public float Duration
    {
        get { return Time.time - StartTime; }
    }

    public void Begin()
    {
        IsRunning = true;
    }

    public void End()
    {
        IsRunning = false;
    }
}
