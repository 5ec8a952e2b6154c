namespace ZenriVik.Server.Analytics
{
    /// <summary>
    /// The analytics store's settings for this player: the Steam account and the game's version.
    /// </summary>
    public class AnalyticsProviderS3
    {
        public uint SteamId { get; set; }

        public string Version { get; set; }
    }
}
