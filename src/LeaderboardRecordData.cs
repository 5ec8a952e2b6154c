/*
 * Preformatted text for one leaderboard row, plus a flag choosing its highlight colour.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardRecordData
{
    public string Rank;
    public string Name;
    public string Score;
    public bool Highlight;
}
