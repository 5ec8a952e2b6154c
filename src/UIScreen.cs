/// <summary>
/// The top-level UI screens that UIScreensController holds.
/// </summary>
public enum UIScreen
{
    None,
    MainMenu,
    Leaderboards,
    Settings,
    LevelSelect,
    PauseMenu,
    SharingMenu,
    UploadingProgress,
    GameOver,
    Win,
    InGame,
}
