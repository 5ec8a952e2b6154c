/*
 * Holds version 1 save data: a JSON object mapping level identifiers to best grades stored as
 * integers, which can be read from a save string and upgraded to version 3 by way of version 2.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;


#pragma warning disable 0169
public class SaveFileVersion1 : ConvertableSaveFile
{
    public class SerializingSkeleton
    {
        public Dictionary<string, int> BestGrades;
    }
    public readonly DateTime Timestamp;
    public readonly Dictionary<string, int> BestGrades;

    public SaveFileVersion1()
    {
        BestGrades = new Dictionary<string, int>();
    }

    public SaveFileVersion1(string saveString)
    {
        var saveData = JsonConvert.DeserializeObject<SerializingSkeleton>(saveString);
        BestGrades = saveData.BestGrades;
        foreach (var bestGradeEntry in BestGrades)
        {
            var bestGrade = Grades.ConvertIntToGradeForDeserialization(bestGradeEntry.Value);
        }
    }

    public void OnLevelCleared(string level, EGrades grade)
    {
        var intGrade = Grades.ConvertGradeToIntForSerialization(grade);

        // Only a strictly higher integer grade replaces the stored one: with 2 stored, a grade
        // converting to 3 is kept, while 2 or 1 leaves the entry unchanged.
        if (!BestGrades.ContainsKey(level) || BestGrades[level] < intGrade)
        {
            BestGrades[level] = intGrade;
        }
    }

    public string GetSaveString()
    {
        var skeleton = new SerializingSkeleton()
        {
            BestGrades = BestGrades
        };
        var saveString = JsonConvert.SerializeObject(skeleton);

        return saveString;
    }

    public bool HasLevelBeenCleared(string levelId)
    {
        return BestGrades.ContainsKey(levelId);
    }

    /// <summary>
    /// Indexing throws KeyNotFoundException for a level that was never cleared, so callers check
    /// HasLevelBeenCleared first.
    /// </summary>
    public EGrades GetBestGradeForLevel(string levelId)
    {
        return Grades.ConvertIntToGradeForDeserialization(BestGrades[levelId]);
    }

    public SaveFileVersion3 ConvertToCurrentVersion()
    {
        return new SaveFileVersion2(this).ConvertToCurrentVersion();
    }
}
#pragma warning restore 0169
