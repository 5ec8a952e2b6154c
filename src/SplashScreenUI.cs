/// <summary>
/// The boot splash over the screen: FadeOut fades it away, and Dismiss takes it down at once once
/// the player has pressed a button.
/// </summary>
public class SplashScreenUI : FullScreenOverlay
{
    public void Dismiss()
    {
        gameObject.SetActive(false);
    }
}
