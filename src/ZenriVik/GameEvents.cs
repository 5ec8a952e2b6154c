namespace ZenriVik
{
    /// <summary>
    /// The game-wide events raised through LTGame.Events.
    /// </summary>
    public enum GameEvents
    {
        LevelLoaded,
        LevelStarted,
        LevelWon,
        LevelFailed,
    }
}
