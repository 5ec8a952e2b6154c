using System;
using System.Collections.Generic;

/// <summary>
/// The player's progress: the levels cleared and played, and what they unlock. It loads the cloud
/// save once Steam connects, and saves after every change. Until it is loaded nothing is unlocked.
/// </summary>
public static class LTProgress
{
    /// <summary>
    /// The story's venues in play order; each is unlocked by clearing the one before it in the story.
    /// Free roam has the same venues.
    /// </summary>
    private static readonly LTVenue[] s_storyVenues =
    {
        LTVenue.Kitchen, LTVenue.Lounge, LTVenue.Bedroom, LTVenue.Bathroom, LTVenue.Garage, LTVenue.Garden,
        LTVenue.PetrolStation, LTVenue.Epilogue
    };

    /// <summary>
    /// The venues of the cheese hunt, demolish, circuit and zero gravity modes, in play order.
    /// </summary>
    private static readonly LTVenue[] s_houseVenues =
    {
        LTVenue.Kitchen, LTVenue.Lounge, LTVenue.Bedroom, LTVenue.Bathroom, LTVenue.Garage, LTVenue.Garden
    };

    /// <summary>
    /// The mode that clearing each story venue unlocks.
    /// </summary>
    private static readonly Dictionary<LTVenue, LTGameMode> s_modeUnlocks = new Dictionary<LTVenue, LTGameMode>
    {
        { LTVenue.Kitchen, LTGameMode.CheeseHunt },
        { LTVenue.Lounge, LTGameMode.Demolish },
        { LTVenue.Bedroom, LTGameMode.Circuit },
        { LTVenue.Bathroom, LTGameMode.ZeroGravity },
        { LTVenue.Garage, LTGameMode.FreeRoam },
    };

    private static SaveFileIOManager s_saveFile;

    /// <summary>
    /// Raised when the save has loaded or been reset.
    /// </summary>
    public static event Action Loaded;

    public static bool IsLoaded
    {
        get { return s_saveFile != null && s_saveFile.State == SaveFileIOManager.SaveFileState.Loaded; }
    }

    public static LTVenue? FirstVenue
    {
        get { return s_storyVenues[0]; }
    }

    /// <summary>
    /// Starts the game's progress unloaded; it loads the save each time Steam connects.
    /// </summary>
    public static void ListenForSteam()
    {
        s_saveFile = null;
        SteamworksDotNet.Connected -= Load;
        SteamworksDotNet.Connected += Load;
    }

    private static void Load()
    {
        s_saveFile = new SaveFileIOManager();
        s_saveFile.Load();
        if (IsLoaded)
        {
            GameExtensions.SafeInvoke(Loaded);
        }
    }

    /// <summary>
    /// Replaces the save, even a corrupt one, with an empty one.
    /// </summary>
    public static void ResetSave()
    {
        if (s_saveFile != null)
        {
            s_saveFile.ResetSave();
            GameExtensions.SafeInvoke(Loaded);
        }
    }

    private static LTVenue[] VenuesOf(LTGameMode mode)
    {
        return mode == LTGameMode.Story || mode == LTGameMode.FreeRoam ? s_storyVenues : s_houseVenues;
    }

    public static LTVenue? GetNextVenue(LTVenue venue)
    {
        // The tutorial is not among the story's venues (index -1): it leads into the first.
        int index = Array.IndexOf(s_storyVenues, venue);
        return index + 1 < s_storyVenues.Length ? s_storyVenues[index + 1] : (LTVenue?)null;
    }

    /// <summary>
    /// The venue the calendar shows on a day for a mode, or null past the mode's last venue.
    /// </summary>
    public static LTVenue? GetLTVenueFromDay(CalendarWeekdays day, LTGameMode mode)
    {
        var venues = VenuesOf(mode);
        return (int)day < venues.Length ? venues[(int)day] : (LTVenue?)null;
    }

    /// <summary>
    /// The story is open once the progress is loaded; each other mode opens when its story venue is cleared.
    /// </summary>
    public static bool HasUnlockedMode(LTGameMode mode)
    {
        if (mode == LTGameMode.Story)
        {
            return IsLoaded;
        }

        foreach (var unlock in s_modeUnlocks)
        {
            if (unlock.Value == mode)
            {
                return HasLevelBeenCleared(unlock.Key, LTGameMode.Story);
            }
        }

        return false;
    }

    /// <summary>
    /// A story level is unlocked when the story venue before it is cleared. In another mode, the
    /// level also needs its venue cleared in the story.
    /// </summary>
    public static bool IsLevelUnlocked(LTVenue venue, LTGameMode mode)
    {
        return IsOpenInMode(venue, mode) && (mode == LTGameMode.Story || HasLevelBeenCleared(venue, LTGameMode.Story));
    }

    public static bool IsLevelLockedSolelyBecauseOfStoryMode(LTVenue venue, LTGameMode mode)
    {
        return mode != LTGameMode.Story && IsOpenInMode(venue, mode) && !HasLevelBeenCleared(venue, LTGameMode.Story);
    }

    /// <summary>
    /// The mode is unlocked and has the venue, and (except in free roam) the venue before it is cleared in the mode.
    /// </summary>
    private static bool IsOpenInMode(LTVenue venue, LTGameMode mode)
    {
        var venues = VenuesOf(mode);
        int index = Array.IndexOf(venues, venue);
        return HasUnlockedMode(mode) && index >= 0 &&
            (index == 0 || mode == LTGameMode.FreeRoam || HasLevelBeenCleared(venues[index - 1], mode));
    }

    public static bool HasLevelBeenCleared(LTVenue venue, LTGameMode mode)
    {
        return IsLoaded && s_saveFile.HasLevelBeenCleared(venue, mode);
    }

    public static bool HasFinishedCircuitLevel(LTVenue venue)
    {
        return IsLoaded && s_saveFile.HasFinishedCircuitLevel(venue);
    }

    public static EGrades GetBestGradeForLevel(LTVenue venue, LTGameMode mode)
    {
        return s_saveFile.GetBestGradeForLevel(venue, mode);
    }

    public static float GetBestGradeFloatAttributeForLevel(LTVenue venue, LTGameMode mode, LTPlaySessionAttribute attribute)
    {
        return s_saveFile.GetBestGradeFloatAttributeForLevel(venue, mode, attribute);
    }

    public static float GetBestSplitTimeForLevel(LTVenue venue, int splitTimeIndex)
    {
        return s_saveFile.GetBestSplitTimeForLevel(venue, splitTimeIndex);
    }

    /// <summary>
    /// Runs a change on the loaded save and writes it; with no save loaded nothing is kept.
    /// </summary>
    private static void Change(Action<SaveFileIOManager> change)
    {
        if (IsLoaded)
        {
            change(s_saveFile);
            s_saveFile.Save();
        }
    }

    public static void OnWholemealLevelCleared(LTVenue venue, EGrades grade, float edibility, float deliciousness, float time)
    {
        Change(s => s.OnWholemealLevelCleared(venue, grade, edibility, deliciousness, time));
    }

    public static void OnCheeseHuntLevelCleared(LTVenue venue, EGrades grade, float integrity, float time)
    {
        Change(s => s.OnCheeseHuntLevelCleared(venue, grade, integrity, time));
    }

    public static void OnDemolishLevelCleared(LTVenue venue, EGrades grade, float damageScore)
    {
        Change(s => s.OnDemolishLevelCleared(venue, grade, damageScore));
    }

    public static void OnZeroGravityLevelCleared(LTVenue venue, EGrades grade, float time, float fuel, float edibility)
    {
        Change(s => s.OnZeroGravityLevelCleared(venue, grade, time, fuel, edibility));
    }

    public static void OnCircuitLevelCleared(LTVenue venue, EGrades grade, float time, List<float> splitTimes)
    {
        Change(s => s.OnCircuitLevelCleared(venue, grade, time, splitTimes));
    }

    public static void OnLevelPlayed(LTGameMode gameMode, LTVenue venue, bool played)
    {
        Change(s => s.OnLevelPlayed(gameMode, venue, played));
    }
}
