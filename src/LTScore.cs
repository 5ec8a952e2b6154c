using System.Collections.Generic;

/// <summary>
/// The score of the level being played: deliciousness picked up and the share of the bread spread.
/// </summary>
public class LTScore
{
    private readonly Dictionary<Spread, float> m_spreads = new Dictionary<Spread, float>();

    public float Deliciousness { get; private set; }

    public void AddDeliciousness(float amount)
    {
        Deliciousness += amount;
    }

    /// <summary>Adds to the share of the bread covered with a spread.</summary>
    public void UpdateSpreads(Spread spread, float amount)
    {
        float current;
        m_spreads.TryGetValue(spread, out current);
        m_spreads[spread] = current + amount;
    }

    /// <summary>The story score: the deliciousness picked up, and a hundred for each spread covering the whole bread.</summary>
    public float CalculateFinalScore()
    {
        float score = Deliciousness;
        foreach (var spread in m_spreads.Values)
        {
            score += 100f * spread;
        }

        return score;
    }

    /// <summary>The lowest story score for each grade, best grade first.</summary>
    private static readonly float[] s_storyScores = { 1000f, 800f, 600f, 400f, 200f, 100f };

    /// <summary>The longest cheese hunt for each grade, in seconds, best grade first.</summary>
    private static readonly float[] s_cheeseTimes = { 60f, 90f, 120f, 180f, 240f, 300f };

    /// <summary>The lowest zero-gravity score for each grade, best grade first.</summary>
    private static readonly float[] s_zeroGravityScores = { 80f, 60f, 40f, 20f, 10f, 0f };

    public static EGrades GetGradeFromScore(float score)
    {
        return Grade(s_storyScores, limit => score >= limit);
    }

    public static EGrades GetCheeseGradeFromTime(float time)
    {
        return Grade(s_cheeseTimes, limit => time <= limit);
    }

    /// <summary>Edibility kept, less half a point a second and a tenth of a point for each unit of fuel used.</summary>
    public static EGrades GetZeroGravityGrade(float time, float fuel, float edibility)
    {
        float score = edibility - 0.5f * time - 0.1f * fuel;
        return Grade(s_zeroGravityScores, limit => score >= limit);
    }

    private static EGrades Grade(float[] limits, System.Func<float, bool> reached)
    {
        for (int i = 0; i < limits.Length; i++)
        {
            if (reached(limits[i]))
            {
                return (EGrades)i;
            }
        }

        return EGrades.F;
    }
}
