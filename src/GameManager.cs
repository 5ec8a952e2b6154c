/// <summary>
/// The running game's state, read and set by the game's parts.
/// </summary>
public class GameManager
{
    private static readonly GameManager s_instance = new GameManager();

    public static GameManager Instance
    {
        get { return s_instance; }
    }

    public bool ControlOverlaysHiddenByOption;

    public bool MouseDragIndicatorHiddenByOption;
}
