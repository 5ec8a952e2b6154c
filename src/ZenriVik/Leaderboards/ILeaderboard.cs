namespace ZenriVik.Leaderboards
{
    /// <summary>
    /// A leaderboard's description: its id, name and how many entries it holds.
    /// </summary>
    public interface ILeaderboard
    {
        int Id { get; set; }
        string Name { get; set; }
        int EntryCount { get; set; }
    }
}
