/// <summary>
/// The pages of the in-game pause overlay.
/// </summary>
public enum PauseMenuOptions
{
    Resume,
    Settings,
    Sharing,
    Quit,
}
