/*
 * Stores all save data as three flat dictionaries of ints, floats and bools, with keys built by
 * concatenating venue, mode and attribute names. An instance is created empty, parsed from JSON
 * (after which each mode's data for every venue in VenueIds is repaired), or migrated from
 * SaveFileVersion2 into Story-mode keys. The On...Cleared methods record grades and scores, and
 * the Has/Get methods read them back. Cleared status comes from whether a BestGrade int exists.
 * GetSaveString serializes the three dictionaries through SerializingSkeleton.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

public class SaveFileVersion3
{
    #region Ids

    /// <summary>
    /// The integrity checks build keys from these strings, while the recording methods build them
    /// from LTGameMode values. Both must produce the same text for the checks to find recorded
    /// data.
    /// </summary>
    private const string StoryModeKey = "Story";
    private const string CheeseHuntModeKey = "CheeseHunt";
    private const string DemolishModeKey = "Demolish";
    private const string CircuitModeKey = "Circuit";
    private const string ZeroGravityModeKey = "ZeroGravity";

    /// <summary>
    /// Becomes true once OnEpilogueCompleted has run; only the presence of the key is checked, not
    /// its stored value.
    /// </summary>
    public bool HasEpilogueBeenCompleted {
        get { return _bools.ContainsKey(EpilogueCompletedKey); }
    }

    private const string EpilogueCompletedKey = "EpilogueCompleted";

    /// <summary>
    /// These are prefixes for bool keys. The mode name follows, and for levels the venue name, e.g.
    /// "HasPlayed" + mode name + venue name.
    /// </summary>
    private const string ModeSelectedKey = "HasSelected";
    private const string LevelPlayedKey = "HasPlayed";

    /// <summary>
    /// The load-time repair passes loop over these venues only; data stored under any other venue
    /// name is loaded without repair.
    /// </summary>
    private static readonly string[] VenueIds =
    {
        "Kitchen",
        "Lounge",
        "Bedroom",
        "Bathroom",
        "Garage",
        "Garden"
    };

    #endregion

    /// <summary>
    /// Holds BestGrade ints; a key here is what marks a level as finished.
    /// </summary>
    private readonly Dictionary<string, int> _integers;
    /// <summary>
    /// Holds per-level scores, best times and Circuit split times.
    /// </summary>
    private readonly Dictionary<string, float> _floats;
    /// <summary>
    /// Holds the tab-selected, level-played and epilogue flags.
    /// </summary>
    private readonly Dictionary<string, bool> _bools;

    public SaveFileVersion3()
    {
        _integers = new Dictionary<string, int>();
        _floats = new Dictionary<string, float>();
        _bools = new Dictionary<string, bool>();
    }

    public SaveFileVersion3(string saveString)
    {
        SerializingSkeleton saveFileData = JsonConvert.DeserializeObject<SerializingSkeleton>(saveString);
        // A JSON string missing these members yields nulls. They are replaced with empty
        // dictionaries before the repair passes, which index them.
        _integers = CheckNull(saveFileData.Integers, "Integers Dictionary");
        _floats = CheckNull(saveFileData.Floats, "Floats Dictionary");
        _bools = CheckNull(saveFileData.Bools, "Bools Dictionary");

        // Each pass reads and writes only its own mode's keys, so the order of these calls does
        // not matter.
        EnsureIntegrityOfStoryModeData();
        EnsureIntegrityOfCheeseHuntModeData();
        EnsureIntegrityOfDemolishModeData();
        EnsureIntegrityOfCircuitModeData();
        EnsureIntegrityOfZeroGravityModeData();
    }

    /// <summary>
    /// this() creates the empty dictionaries. Each version-2 level id becomes the venue part of its
    /// key, e.g. the grade for level "Kitchen" goes to "KitchenStoryBestGrade".
    /// </summary>
    public SaveFileVersion3(SaveFileVersion2 saveFile) : this()
    {
        foreach (KeyValuePair<string, int> bestGradeKvp in saveFile.BestGrades) {
            _integers[CreateKey(bestGradeKvp.Key, StoryModeKey, "BestGrade")] = bestGradeKvp.Value;
        }
        foreach (KeyValuePair<string, float> deliciousnessKvp in saveFile.BestGradesDeliciousness) {
            _floats[CreateKey(deliciousnessKvp.Key, StoryModeKey, "BestGradeDeliciousness")] = deliciousnessKvp.Value;
        }
        foreach (KeyValuePair<string, float> edibilityKvp in saveFile.BestGradesEdibility) {
            _floats[CreateKey(edibilityKvp.Key, StoryModeKey, "BestGradeEdibility")] = edibilityKvp.Value;
        }
        foreach (KeyValuePair<string, float> gradeTimeKvp in saveFile.BestGradesTime) {
            _floats[CreateKey(gradeTimeKvp.Key, StoryModeKey, "BestGradeTime")] = gradeTimeKvp.Value;
        }
        foreach (KeyValuePair<string, float> bestTimeKvp in saveFile.BestTimes) {
            _floats[CreateKey(bestTimeKvp.Key, StoryModeKey, "BestTime")] = bestTimeKvp.Value;
        }

        // After migration only Story data exists, so only that mode is repaired. The pass fills
        // missing floats for levels in VenueIds and resets invalid grades.
        EnsureIntegrityOfStoryModeData();
    }

    /// <summary>
    /// For each venue, a cleared level gets defaults for a missing fuel score (0), grade time
    /// (3599) and best time, and an invalid grade int is reset to E. For an uncleared level, stray
    /// floats are only logged, never removed.
    /// </summary>
    private void EnsureIntegrityOfZeroGravityModeData()
    {
        foreach (string venueId in VenueIds) {
            string bestGradeKey = CreateKey(venueId, ZeroGravityModeKey, "BestGrade");
            string bestGradeFuelKey = CreateKey(venueId, ZeroGravityModeKey, "BestGradeFuel");
            string bestGradeTimeKey = CreateKey(venueId, ZeroGravityModeKey, "BestGradeTime");
            string bestTimeKey = CreateKey(venueId, ZeroGravityModeKey, "BestTime");
            if (_integers.ContainsKey(bestGradeKey)) {
                // If level has been cleared, correct float attributes so that the level cannot be put into a weird state
                EnsureFloatAttributeExists(bestGradeFuelKey, 0f);
                EnsureFloatAttributeExists(bestGradeTimeKey, 3599f);
                // The grade-time key must be ensured on the line before. The default best time is
                // read from it, and indexing a missing key would throw.
                EnsureFloatAttributeExists(bestTimeKey, _floats[bestGradeTimeKey]);
                try {
                    // This call only validates the value; an exception means the stored int names
                    // no grade.
                    Grades.ConvertIntToGradeForDeserialization(_integers[bestGradeKey]);
                } catch (Exception) {
                    Debug.LogWarning("SaveFile: Invalid grade for level " +
                        GetLevelStringRepresentation(ZeroGravityModeKey, venueId));
                    _integers[bestGradeKey] = Grades.ConvertGradeToIntForSerialization(EGrades.E);
                }
            } else {
                // Debugging aid: If level has NOT been cleared, check that no stray float attributes have been saved away
                CheckFloatAttributesDoNotExist(bestGradeFuelKey, bestGradeTimeKey, bestTimeKey);
            }
        }
    }

    /// <summary>
    /// Among floats, only the Circuit best time is repaired; split-time keys are not checked here.
    /// </summary>
    private void EnsureIntegrityOfCircuitModeData()
    {
        foreach (string venueId in VenueIds) {
            string bestGradeKey = CreateKey(venueId, CircuitModeKey, "BestGrade");
            string bestTimeKey = CreateKey(venueId, CircuitModeKey, "BestTime");
            if (_integers.ContainsKey(bestGradeKey)) {
                // If level has been cleared, correct float attributes so that the level cannot be put into a weird state
                EnsureFloatAttributeExists(bestTimeKey, 3599f);
                try {
                    Grades.ConvertIntToGradeForDeserialization(_integers[bestGradeKey]);
                } catch (Exception) {
                    Debug.LogWarning("SaveFile: Invalid grade for level " +
                        GetLevelStringRepresentation(CircuitModeKey, venueId));
                    _integers[bestGradeKey] = Grades.ConvertGradeToIntForSerialization(EGrades.E);
                }
            } else {
                // Debugging aid: If level has NOT been cleared, check that no stray float attributes have been saved away
                CheckFloatAttributesDoNotExist(bestTimeKey);
            }
        }
    }

    /// <summary>
    /// Demolish keeps no time attributes, only the damage score of the best-grade run, defaulting
    /// to 0.
    /// </summary>
    private void EnsureIntegrityOfDemolishModeData()
    {
        foreach (string venueId in VenueIds) {
            string bestGradeKey = CreateKey(venueId, DemolishModeKey, "BestGrade");
            string bestGradeDamageKey = CreateKey(venueId, DemolishModeKey, "BestGradeDamage");
            if (_integers.ContainsKey(bestGradeKey)) {
                // If level has been cleared, correct float attributes so that the level cannot be put into a weird state
                EnsureFloatAttributeExists(bestGradeDamageKey, 0f);
                try {
                    Grades.ConvertIntToGradeForDeserialization(_integers[bestGradeKey]);
                } catch (Exception) {
                    Debug.LogWarning("SaveFile: Invalid grade for level " +
                        GetLevelStringRepresentation(DemolishModeKey, venueId));
                    _integers[bestGradeKey] = Grades.ConvertGradeToIntForSerialization(EGrades.E);
                }
            } else {
                // Debugging aid: If level has NOT been cleared, check that no stray float attributes have been saved away
                CheckFloatAttributesDoNotExist(bestGradeDamageKey);
            }
        }
    }

    /// <summary>
    /// Uses the same repair scheme as Zero Gravity, with the integrity score in place of fuel.
    /// </summary>
    private void EnsureIntegrityOfCheeseHuntModeData()
    {
        foreach (string venueId in VenueIds) {
            string bestGradeKey = CreateKey(venueId, CheeseHuntModeKey, "BestGrade");
            string bestGradeIntegrityKey = CreateKey(venueId, CheeseHuntModeKey, "BestGradeIntegrity");
            string bestGradeTimeKey = CreateKey(venueId, CheeseHuntModeKey, "BestGradeTime");
            string bestTimeKey = CreateKey(venueId, CheeseHuntModeKey, "BestTime");
            if (_integers.ContainsKey(bestGradeKey)) {
                // If level has been cleared, correct float attributes so that the level cannot be put into a weird state
                EnsureFloatAttributeExists(bestGradeIntegrityKey, 0f);
                EnsureFloatAttributeExists(bestGradeTimeKey, 3599f);
                EnsureFloatAttributeExists(bestTimeKey, _floats[bestGradeTimeKey]);
                try {
                    Grades.ConvertIntToGradeForDeserialization(_integers[bestGradeKey]);
                } catch (Exception) {
                    Debug.LogWarning("SaveFile: Invalid grade for level " +
                        GetLevelStringRepresentation(CheeseHuntModeKey, venueId));
                    _integers[bestGradeKey] = Grades.ConvertGradeToIntForSerialization(EGrades.E);
                }
            } else {
                // Debugging aid: If level has NOT been cleared, check that no stray float attributes have been saved away
                CheckFloatAttributesDoNotExist(bestGradeIntegrityKey, bestGradeTimeKey, bestTimeKey);
            }
        }
    }

    /// <summary>
    /// Repairs the four Story floats with the same defaults SaveFileVersion2 used, except for the
    /// best time, which copies the grade time instead of -1.
    /// </summary>
    private void EnsureIntegrityOfStoryModeData()
    {
        foreach (string venueId in VenueIds) {
            string bestGradeKey = CreateKey(venueId, StoryModeKey, "BestGrade");
            string bestGradeEdibilityKey = CreateKey(venueId, StoryModeKey, "BestGradeEdibility");
            string bestGradeDeliciousnessKey = CreateKey(venueId, StoryModeKey, "BestGradeDeliciousness");
            string bestGradeTimeKey = CreateKey(venueId, StoryModeKey, "BestGradeTime");
            string bestTimeKey = CreateKey(venueId, StoryModeKey, "BestTime");
            if (_integers.ContainsKey(bestGradeKey)) {
                // If level has been cleared, correct float attributes so that the level cannot be put into a weird state
                EnsureFloatAttributeExists(bestGradeEdibilityKey, 0f);
                EnsureFloatAttributeExists(bestGradeDeliciousnessKey, 0f);
                EnsureFloatAttributeExists(bestGradeTimeKey, 3599f);
                EnsureFloatAttributeExists(bestTimeKey, _floats[bestGradeTimeKey]);
                try {
                    Grades.ConvertIntToGradeForDeserialization(_integers[bestGradeKey]);
                } catch (Exception) {
                    Debug.LogWarning("SaveFile: Invalid grade for level " +
                        GetLevelStringRepresentation(StoryModeKey, venueId));
                    _integers[bestGradeKey] = Grades.ConvertGradeToIntForSerialization(EGrades.E);
                }
            } else {
                // Debugging aid: If level has NOT been cleared, check that no stray float attributes have been saved away
                CheckFloatAttributesDoNotExist(bestGradeEdibilityKey, bestGradeDeliciousnessKey, bestGradeTimeKey,
                    bestTimeKey);
            }
        }
    }

    /// <summary>
    /// Builds the quoted form used in warnings, e.g. "Story"-"Kitchen".
    /// </summary>
    private static string GetLevelStringRepresentation(string mode, string venue)
    {
        return "\"" + mode + "\"-\"" + venue + "\"";
    }

    /// <summary>
    /// Joins the parts with no separator, e.g. ("Kitchen", "Story", "BestTime") gives
    /// "KitchenStoryBestTime". The argument order is venue, mode, attribute, even though messages
    /// print the mode first.
    /// </summary>
    private static string CreateKey(string venue, string mode, string attribute)
    {
        return venue + mode + attribute;
    }

    /// <summary>
    /// Appends the index straight after the attribute name, so index 2 gives venue name + Circuit
    /// mode name + "BestTimeSplitTime2".
    /// </summary>
    private static string CreateSplitTimeKey(LTVenue venue, int index)
    {
        return CreateKey(venue.ToString(), LTGameMode.Circuit.ToString(),
            LTPlaySessionAttribute.BestTimeSplitTime + index.ToString());
    }

    /// <summary>
    /// This enum overload is used by the recording and query methods; it uses each enum value's
    /// ToString as the name.
    /// </summary>
    private static string CreateKey(LTVenue venue, LTGameMode mode, LTPlaySessionAttribute attribute)
    {
        return CreateKey(venue.ToString(), mode.ToString(), attribute.ToString());
    }

    /// <summary>
    /// Only adds a missing value; an existing value is kept as stored.
    /// </summary>
    private void EnsureFloatAttributeExists(string key, float defaultValue)
    {
        if (!_floats.ContainsKey(key)) {
            Debug.LogWarning("SaveFile: Float attribute \"" + key + "\" is missing, setting to default value \"" +
                defaultValue + "\"...");
            _floats[key] = defaultValue;
        }
    }

    /// <summary>
    /// Being generic lets one helper serve all three dictionary types, and new() lets it build the
    /// empty replacement.
    /// </summary>
    private static T CheckNull<T>(T original, string identifier) where T : class, new()
    {
        if (original == null) {
            Debug.LogWarning("SaveFile: " + identifier + " is null");
            return new T();
        }
        return original;
    }

    /// <summary>
    /// Only logs; stray keys remain in _floats and are saved again.
    /// </summary>
    private void CheckFloatAttributesDoNotExist(params string[] floatAttributeKeys)
    {
        foreach (var key in floatAttributeKeys.Where(k => _floats.ContainsKey(k))) {
            Debug.LogWarning("SaveFile: Unexpected float attribute \"" + key + "\"");
        }
    }

    public string GetSaveString()
    {
        SerializingSkeleton skeleton = new SerializingSkeleton {
            Integers = _integers,
            Floats = _floats,
            Bools = _bools
        };
        return JsonConvert.SerializeObject(skeleton);
    }

    /// <summary>
    /// Stores the flag as given, so false can be written. The key is the prefix plus the mode's
    /// name.
    /// </summary>
    public void OnGameModeTabSelected(LTGameMode gameMode, bool selected)
    {
        string key = ModeSelectedKey + gameMode;
        _bools[key] = selected;
    }

    public bool HasGameModeTabBeenSelected(LTGameMode gameMode)
    {
        string key = ModeSelectedKey + gameMode;
        // A missing key reads as false.
        return _bools.ContainsKey(key) && _bools[key];
    }

    public void OnLevelPlayed(LTGameMode gameMode, LTVenue venue, bool played)
    {
        string key = LevelPlayedKey + gameMode + venue;
        _bools[key] = played;
    }

    public bool HasLevelBeenPlayed(LTGameMode gameMode, LTVenue venue)
    {
        string key = LevelPlayedKey + gameMode + venue;
        return _bools.ContainsKey(key) && _bools[key];
    }

    public void OnWholemealLevelCleared(LTVenue venue, EGrades grade, float edibility, float deliciousness, float time)
    {
        string gradeKey = CreateKey(venue, LTGameMode.Story, LTPlaySessionAttribute.BestGrade);
        // Using int.MinValue as the previous score makes the first clear always record, whatever
        // grade int it carries.
        int previousBestGradeScore = _integers.ContainsKey(gradeKey) ? _integers[gradeKey] : int.MinValue;
        int newGradeInt = Grades.ConvertGradeToIntForSerialization(grade);
        if (previousBestGradeScore < newGradeInt) {
            _integers[gradeKey] = newGradeInt;
            _floats[CreateKey(venue, LTGameMode.Story, LTPlaySessionAttribute.BestGradeEdibility)] =
                edibility;
            _floats[CreateKey(venue, LTGameMode.Story, LTPlaySessionAttribute.BestGradeDeliciousness)] =
                deliciousness;
            _floats[CreateKey(venue, LTGameMode.Story, LTPlaySessionAttribute.BestGradeTime)] =
                time;
        }

        string timeKey = CreateKey(venue, LTGameMode.Story, LTPlaySessionAttribute.BestTime);
        // A negative stored time counts as unset, matching SaveFileVersion2's -1. For example,
        // with 42.5 stored, a new 40 is recorded and a new 50 keeps 42.5.
        if (!_floats.ContainsKey(timeKey) || _floats[timeKey] < 0 || _floats[timeKey] > time) {
            _floats[timeKey] = time;
        }
    }

    public void OnCheeseHuntLevelCleared(LTVenue venue, EGrades grade, float integrity, float time)
    {
        string gradeKey = CreateKey(venue, LTGameMode.CheeseHunt, LTPlaySessionAttribute.BestGrade);
        int previousBestGradeScore = _integers.ContainsKey(gradeKey) ? _integers[gradeKey] : int.MinValue;
        int newGradeInt = Grades.ConvertGradeToIntForSerialization(grade);
        if (previousBestGradeScore < newGradeInt) {
            _integers[gradeKey] = newGradeInt;
            _floats[CreateKey(venue, LTGameMode.CheeseHunt, LTPlaySessionAttribute.BestGradeTime)] = time;
            _floats[CreateKey(venue, LTGameMode.CheeseHunt, LTPlaySessionAttribute.BestGradeIntegrity)] = integrity;
        }

        string timeKey = CreateKey(venue, LTGameMode.CheeseHunt, LTPlaySessionAttribute.BestTime);
        // A missing or larger stored time is replaced, independently of whether the grade
        // improved.
        if (!_floats.ContainsKey(timeKey) || _floats[timeKey] > time) {
            _floats[timeKey] = time;
        }
    }

    /// <summary>
    /// Demolish records no time; the damage score is only replaced together with a better grade.
    /// </summary>
    public void OnDemolishLevelCleared(LTVenue venue, EGrades grade, float damageScore)
    {
        string gradeKey = CreateKey(venue, LTGameMode.Demolish, LTPlaySessionAttribute.BestGrade);
        int previousBestGradeScore = _integers.ContainsKey(gradeKey) ? _integers[gradeKey] : int.MinValue;
        int newGradeInt = Grades.ConvertGradeToIntForSerialization(grade);
        if (previousBestGradeScore < newGradeInt) {
            _integers[gradeKey] = newGradeInt;
            _floats[CreateKey(venue, LTGameMode.Demolish, LTPlaySessionAttribute.BestGradeDamage)] = damageScore;
        }
    }

    public void OnCircuitLevelCleared(LTVenue venue, EGrades grade, float time, List<float> splitTimes)
    {
        string gradeKey = CreateKey(venue, LTGameMode.Circuit, LTPlaySessionAttribute.BestGrade);
        int previousBestGradeScore = _integers.ContainsKey(gradeKey) ? _integers[gradeKey] : int.MinValue;
        int newGradeInt = Grades.ConvertGradeToIntForSerialization(grade);
        // No float is stored with the Circuit grade. Time and splits follow the best time instead,
        // so they may come from a different run than the best grade.
        if (previousBestGradeScore < newGradeInt) {
            _integers[gradeKey] = newGradeInt;
        }

        string timeKey = CreateKey(venue, LTGameMode.Circuit, LTPlaySessionAttribute.BestTime);
        // Split times are rewritten only when the overall time improves, which keeps them in step
        // with BestTime.
        if (!_floats.ContainsKey(timeKey) || _floats[timeKey] > time) {
            _floats[timeKey] = time;
            for (int i = 0; i < splitTimes.Count; i++) {
                string splitTimeKey = CreateSplitTimeKey(venue, i);
                // Values of 0 or below are stored as 0 and a warning is logged.
                if (splitTimes[i] > 0) {
                    _floats[splitTimeKey] = splitTimes[i];
                } else {
                    Debug.LogWarning("Negative split time \"" + splitTimes[i] + "\" at index \"" + i +
                        "\", setting to 0 instead");
                    _floats[splitTimeKey] = 0;
                }
            }

            // Deletes leftover splits from a run with more splits. With 5 old and 3 new splits,
            // indices 3 and 4 are removed and the loop stops at the first missing index, 5.
            int index = splitTimes.Count;
            string oldKey = CreateSplitTimeKey(venue, index);
            while (_floats.ContainsKey(oldKey)) {
                _floats.Remove(oldKey);
                oldKey = CreateSplitTimeKey(venue, ++index);
            }
        }
    }

    public void OnZeroGravityLevelCleared(LTVenue venue, EGrades grade, float time, float fuel, float edibility)
    {
        string gradeKey = CreateKey(venue, LTGameMode.ZeroGravity, LTPlaySessionAttribute.BestGrade);
        int previousBestGradeScore = _integers.ContainsKey(gradeKey) ? _integers[gradeKey] : int.MinValue;
        int newGradeInt = Grades.ConvertGradeToIntForSerialization(grade);
        if (previousBestGradeScore < newGradeInt) {
            _integers[gradeKey] = newGradeInt;
            _floats[CreateKey(venue, LTGameMode.ZeroGravity, LTPlaySessionAttribute.BestGradeFuel)] = fuel;
            _floats[CreateKey(venue, LTGameMode.ZeroGravity, LTPlaySessionAttribute.BestGradeTime)] = time;
            _floats[CreateKey(venue, LTGameMode.ZeroGravity, LTPlaySessionAttribute.BestGradeEdibility)] = edibility;
        }

        string timeKey = CreateKey(venue, LTGameMode.ZeroGravity, LTPlaySessionAttribute.BestTime);
        if (!_floats.ContainsKey(timeKey) || _floats[timeKey] > time) {
            _floats[timeKey] = time;
        }
    }

    public bool HasFinishedCircuitLevel(LTVenue venue)
    {
        string gradeKey = CreateKey(venue, LTGameMode.Circuit, LTPlaySessionAttribute.BestGrade);
        return _integers.ContainsKey(gradeKey);
    }

    /// <summary>
    /// A Circuit level graded F counts as finished but not cleared; other modes only need a
    /// BestGrade key.
    /// </summary>
    public bool HasLevelBeenCleared(LTVenue venue, LTGameMode mode)
    {
        string gradeKey = CreateKey(venue, mode, LTPlaySessionAttribute.BestGrade);
        return _integers.ContainsKey(gradeKey) &&
            (mode != LTGameMode.Circuit ||
                _integers[gradeKey] != Grades.ConvertGradeToIntForSerialization(EGrades.F));
    }

    public EGrades GetBestGradeForLevel(LTVenue venue, LTGameMode mode)
    {
        // The Circuit clause lets an F-graded Circuit level still return its grade instead of
        // throwing.
        if (HasLevelBeenCleared(venue, mode) || (mode == LTGameMode.Circuit && HasFinishedCircuitLevel(venue))) {
            return
                Grades.ConvertIntToGradeForDeserialization(
                    _integers[CreateKey(venue, mode, LTPlaySessionAttribute.BestGrade)]);
        }
        throw new Exception("Trying to get best grade for uncompleted level \"" + mode + "\"-\"" + venue + "\"");
    }

    public float GetBestGradeFloatAttribute(LTVenue venue, LTGameMode mode, LTPlaySessionAttribute attribute)
    {
        // Uses the same finished check as the grade getter. It throws when the level is unfinished
        // and when the attribute was never stored.
        if (HasLevelBeenCleared(venue, mode) || (mode == LTGameMode.Circuit && HasFinishedCircuitLevel(venue))) {
            string key = CreateKey(venue, mode, attribute);
            if (_floats.ContainsKey(key)) {
                return _floats[key];
            }
            throw new Exception("Trying to access inexistant float attribute \"" + attribute + "\" for level " +
                GetLevelStringRepresentation(mode.ToString(), venue.ToString()));
        }
        throw new Exception("Trying to access float attribute \"" + attribute + "\" for uncleared level \"" + mode +
            "\"-\"" + venue + "\"");
    }

    public float GetBestSplitTimeForLevel(LTVenue venue, int splitTimeIndex)
    {
        if (HasFinishedCircuitLevel(venue)) {
            string key = CreateSplitTimeKey(venue, splitTimeIndex);
            if (_floats.ContainsKey(key)) {
                return _floats[key];
            }
            Debug.LogWarning("Trying to access inexistant split time of index \"" + splitTimeIndex +
                "\" for Circuit level \"" + venue + "\"");
        } else {
            Debug.LogError("Trying to access split time of index \"" + splitTimeIndex +
                "\" for uncleared Circuit level \"" + venue + "\"");
        }
        // Returns -1 both for an unfinished level and for a missing index; only the log level
        // differs.
        return -1;
    }

    public void OnEpilogueCompleted()
    {
        // Only true is ever written under this key.
        _bools[EpilogueCompletedKey] = true;
    }

    #region Output

    /// <summary>
    /// This is a Json.NET data holder whose field names are the JSON member names, so renaming them
    /// stops existing saves from loading.
    /// </summary>
    public class SerializingSkeleton
    {
        public Dictionary<string, int> Integers;
        public Dictionary<string, float> Floats;
        public Dictionary<string, bool> Bools;
    }

    #endregion
}
