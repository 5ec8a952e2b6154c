using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

/// <summary>
/// Lists of the game's enums and the names and achievements that go with them.
/// </summary>
public static class LTEnumUtils
{
    public static List<T> GetEnumList<T>()
    {
        return Enum.GetValues(typeof(T)).Cast<T>().ToList();
    }

    /// <summary>
    /// The venue's name as shown: "PetrolStation" is "Petrol Station".
    /// </summary>
    public static string GetVenueName(LTVenue venue)
    {
        return Regex.Replace(venue.ToString(), "(?<=[a-z])(?=[A-Z])", " ");
    }

    public static LTAchievements GetCompleteAllLevelsAchievementFor(LTGameMode mode)
    {
        return Achievement("CompleteAll" + mode + "Levels");
    }

    public static LTAchievements GetAPlusPlusOneLevelAchievementFor(LTGameMode mode)
    {
        return Achievement("APPOne" + mode + "Level");
    }

    public static LTAchievements GetAPlusPlusAllLevelsAchievementFor(LTGameMode mode)
    {
        return Achievement("APPAll" + mode + "Levels");
    }

    private static LTAchievements Achievement(string name)
    {
        return (LTAchievements)Enum.Parse(typeof(LTAchievements), name);
    }
}
