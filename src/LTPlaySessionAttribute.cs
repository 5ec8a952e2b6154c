/// <summary>
/// What the save keeps of a level's best run. The names are the last part of the save keys, as
/// the literals in SaveFileVersion3 spell them.
/// </summary>
public enum LTPlaySessionAttribute
{
    BestGrade,
    BestGradeDamage,
    BestGradeDeliciousness,
    BestGradeEdibility,
    BestGradeFuel,
    BestGradeIntegrity,
    BestGradeTime,
    BestTime,
    BestTimeSplitTime,
}
