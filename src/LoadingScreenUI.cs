/// <summary>
/// The full-screen fade that covers a level transition: FadeIn covers the screen and FadeOut
/// uncovers it.
/// </summary>
public class LoadingScreenUI : FullScreenOverlay
{
}
