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
}
