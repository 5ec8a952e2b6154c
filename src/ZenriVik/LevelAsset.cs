namespace ZenriVik
{
    /// <summary>
    /// One level of a game mode: its venue, the scene that holds it, its title and leaderboard.
    /// </summary>
    [System.Serializable]
    public class LevelAsset : UnityEngine.ScriptableObject
    {
        public LTVenue Venue;

        public LTGameMode GameMode;

        public string SceneName;

        public string Title;

        public string LeaderboardName;

        /// <summary>
        /// The music played in the level, if any.
        /// </summary>
        public PlaylistAsset MusicPlaylist;
    }
}
