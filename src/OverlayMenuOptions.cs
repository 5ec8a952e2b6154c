/// <summary>
/// The options of the main menu's overlay; each but None names a page.
/// </summary>
public enum OverlayMenuOptions
{
    None,
    Resume,
    Tutorial,
    Settings,
    Leaderboard,
    Credits,
    Quit,
}
