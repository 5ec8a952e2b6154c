/*
 * Holds per-level best results for one save-file format as five dictionaries keyed by level id. An
 * instance is built empty, parsed from JSON (which also repairs missing or invalid entries), or
 * converted from SaveFileVersion1. OnLevelCleared updates it, GetSaveString writes it back to JSON
 * through SerializingSkeleton, and ConvertToCurrentVersion hands it to SaveFileVersion3.
 * BestGrades decides which levels count as cleared. The getters index the other dictionaries by
 * the same key, so they rely on the repair step having filled them.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using ZenriVik;
using Newtonsoft.Json;
using UnityEngine;

public class SaveFileVersion2 : ConvertableSaveFile
{
    /// <summary>
    /// Holds the grade as the int from Grades.ConvertGradeToIntForSerialization. A larger int
    /// replaces a smaller one in OnLevelCleared, and the presence of a key means the level was
    /// cleared.
    /// </summary>
    public readonly Dictionary<string, int> BestGrades;
    /// <summary>
    /// This and the next two dictionaries hold the scores of the run that set the best grade, not
    /// independent bests.
    /// </summary>
    public readonly Dictionary<string, float> BestGradesEdibility;
    public readonly Dictionary<string, float> BestGradesDeliciousness;
    public readonly Dictionary<string, float> BestGradesTime;
    /// <summary>
    /// Holds the fastest time regardless of grade; -1 marks that no time has been recorded.
    /// </summary>
    public readonly Dictionary<string, float> BestTimes;

    public SaveFileVersion2()
    {
        BestGrades = new Dictionary<string, int>();
        BestGradesEdibility = new Dictionary<string, float>();
        BestGradesDeliciousness = new Dictionary<string, float>();
        BestGradesTime = new Dictionary<string, float>();
        BestTimes = new Dictionary<string, float>();
    }

    public SaveFileVersion2(string saveString)
    {
        // Missing JSON members leave skeleton fields null, and the checks below replace those with
        // empty dictionaries.
        SerializingSkeleton saveFileData = JsonConvert.DeserializeObject<SerializingSkeleton>(saveString);
        BestGrades = saveFileData.BestGrades;
        BestGradesEdibility = saveFileData.BestGradesEdibility;
        BestGradesDeliciousness = saveFileData.BestGradesDeliciousness;
        BestGradesTime = saveFileData.BestGradesTime;
        BestTimes = saveFileData.BestTimes;

        // DEFENSIVE CODING - SaveFile data integrity
        if (BestGrades == null) {
            Debug.LogWarning("SaveFile: Best Grades is null");
            BestGrades = new Dictionary<string, int>();
        }
        if (BestGradesEdibility == null) {
            Debug.LogWarning("SaveFile: Best Grades Edibility is null");
            BestGradesEdibility = new Dictionary<string, float>();
        }
        if (BestGradesDeliciousness == null) {
            Debug.LogWarning("SaveFile: Best Grades Deliciousness is null");
            BestGradesDeliciousness = new Dictionary<string, float>();
        }
        if (BestGradesTime == null) {
            Debug.LogWarning("SaveFile: Best Grades Time is null");
            BestGradesTime = new Dictionary<string, float>();
        }
        if (BestTimes == null) {
            Debug.LogWarning("SaveFile: Best Times is null");
            BestTimes = new Dictionary<string, float>();
        }

        LTGame game = LTGame.Instance;
        if (game == null) {
            Debug.LogWarning("SaveFile: LTGame hasn't been initialized yet");
        }

        // Valid grades go into a new dictionary because writing to BestGrades while enumerating it
        // would invalidate the enumerator.
        var validBestGrades = new Dictionary<string, int>();
        // Only keys present in BestGrades are repaired; extra keys in the other dictionaries are
        // left as they are.
        foreach (KeyValuePair<string, int> bestGradeKvp in BestGrades) {
            if (!BestGradesEdibility.ContainsKey(bestGradeKvp.Key)) {
                Debug.LogWarning("SaveFile: Best Grades Edibility should have \"" + bestGradeKvp.Key + "\"");
                BestGradesEdibility[bestGradeKvp.Key] = 0f;
            }
            if (!BestGradesDeliciousness.ContainsKey(bestGradeKvp.Key)) {
                Debug.LogWarning("SaveFile: Best Grades Deliciousness should have \"" + bestGradeKvp.Key + "\"");
                BestGradesDeliciousness[bestGradeKvp.Key] = 0f;
            }
            if (!BestGradesTime.ContainsKey(bestGradeKvp.Key)) {
                Debug.LogWarning("SaveFile: Best Grades Times should have \"" + bestGradeKvp.Key + "\"");
                // A missing best-grade time defaults to 3599, unlike the 0 defaults used for the
                // two scores above.
                BestGradesTime[bestGradeKvp.Key] = 3599f;
            }
            if (!BestTimes.ContainsKey(bestGradeKvp.Key)) {
                Debug.LogWarning("SaveFile: Best Times should have \"" + bestGradeKvp.Key + "\"");
                BestTimes[bestGradeKvp.Key] = -1f;
            }

            try {
                // This call only validates the value. If the int maps to no grade, the conversion
                // throws and the level's grade is reset to E's int.
                Grades.ConvertIntToGradeForDeserialization(bestGradeKvp.Value);
                validBestGrades[bestGradeKvp.Key] = BestGrades[bestGradeKvp.Key];
            } catch (System.Exception) {
                Debug.LogWarning("SaveFile: Invalid grade for level \"" + bestGradeKvp.Key + "\"");
                validBestGrades[bestGradeKvp.Key] = Grades.ConvertGradeToIntForSerialization(EGrades.E);
            }
        }

        BestGrades = validBestGrades;
    }

    /// <summary>
    /// this() creates all five dictionaries first, so only BestGrades is replaced here and the
    /// others are filled with defaults for each version-1 level.
    /// </summary>
    public SaveFileVersion2(SaveFileVersion1 saveFile) : this()
    {
        BestGrades = saveFile.BestGrades;
        foreach (string key in BestGrades.Keys) {
            BestGradesDeliciousness[key] = 0;
            BestGradesEdibility[key] = 0;
            BestGradesTime[key] = 0;
            BestTimes[key] = -1;
        }
    }

    public void OnLevelCleared(string level, EGrades grade, float edibility, float deliciousness, float time)
    {
        int gradeInt = Grades.ConvertGradeToIntForSerialization(grade);
        // For example, with a stored 3 and a new 4, the grade and its three scores are replaced. A
        // new 3 changes nothing, so a tie keeps the earlier run's scores.
        if (!BestGrades.ContainsKey(level) || BestGrades[level] < gradeInt) {
            BestGrades[level] = gradeInt;
            BestGradesDeliciousness[level] = deliciousness;
            BestGradesEdibility[level] = edibility;
            BestGradesTime[level] = time;
        }
        // The best time is tracked separately from the grade. A missing or negative (unset) time,
        // or any larger one, is overwritten even when the grade did not improve.
        if (!BestTimes.ContainsKey(level) || BestTimes[level] < 0 || time < BestTimes[level]) {
            BestTimes[level] = time;
        }
    }

    public string GetSaveString()
    {
        SerializingSkeleton saveData = new SerializingSkeleton {
            BestGrades = BestGrades,
            BestGradesEdibility = BestGradesEdibility,
            BestGradesDeliciousness = BestGradesDeliciousness,
            BestGradesTime = BestGradesTime,
            BestTimes = BestTimes
        };
        return JsonConvert.SerializeObject(saveData);
    }

    public bool HasLevelBeenCleared(string levelId)
    {
        return BestGrades.ContainsKey(levelId);
    }

    public EGrades GetBestGradeForLevel(string levelId)
    {
        // Throws KeyNotFoundException for an uncleared level, so callers check HasLevelBeenCleared
        // first.
        return Grades.ConvertIntToGradeForDeserialization(BestGrades[levelId]);
    }

    public float GetBestTimeForLevel(string levelId)
    {
        // Clamps the -1 sentinel to 0, so a level with no recorded time reports 0.
        return Mathf.Max(0f, BestTimes[levelId]);
    }

    public float GetBestGradeDeliciousnessForLevel(string levelId)
    {
        return BestGradesDeliciousness[levelId];
    }

    public float GetBestGradeEdibilityForLevel(string levelId)
    {
        return BestGradesEdibility[levelId];
    }

    public float GetBestGradeTimeForLevel(string levelId)
    {
        return BestGradesTime[levelId];
    }

    public SaveFileVersion3 ConvertToCurrentVersion()
    {
        return new SaveFileVersion3(this);
    }

    #region Output

    /// <summary>
    /// Json.NET maps to and from this type, and its field names are the JSON member names.
    /// </summary>
    public class SerializingSkeleton
    {
        public Dictionary<string, int> BestGrades;
        public Dictionary<string, float> BestGradesEdibility;
        public Dictionary<string, float> BestGradesDeliciousness;
        public Dictionary<string, float> BestGradesTime;
        public Dictionary<string, float> BestTimes;
    }

    #endregion
}
