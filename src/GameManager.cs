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

    /// <summary>Set while a level runs; the bread moves only then.</summary>
    public bool inGame;

    /// <summary>Set while the player has control (not paused, not in an intro or end).</summary>
    public bool Playable;

    public LTGameMode Mode;

    /// <summary>The health of the bread being played.</summary>
    public BreadHealth breadHealth;

    /// <summary>Weight added to the bread by what sticks to it.</summary>
    public float breadWeight;

    /// <summary>Cleared while a scripted camera move takes the camera from the player.</summary>
    public bool PermitCameraInput = true;
}
