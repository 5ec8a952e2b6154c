/// <summary>
/// A run's grade, best first: a circuit's time thresholds index it from APlusPlus. ZeroStars is a
/// cheated run's. Grades maps them to the ints the save keeps.
/// </summary>
public enum EGrades
{
    APlusPlus,
    A,
    B,
    C,
    D,
    E,
    F,
    ZeroStars,
}
