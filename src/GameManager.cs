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

    public bool Paused;

    /// <summary>The time played in the running level, in seconds of game time.</summary>
    public float gameTimer;

    public bool ShowControlOverlays;

    /// <summary>Raised as the player quits.</summary>
    public event System.Action OnUnityQuit;

    public void Quit()
    {
        if (OnUnityQuit != null)
        {
            OnUnityQuit();
        }
    }

    /// <summary>The bread picked for free roam on the calendar.</summary>
    public ZenriVik.BreadTypes _selectedFreeRoamBreadType;

    /// <summary>
    /// Starts the level's session and timer and raises LevelStarted.
    /// </summary>
    public void StartLevel(LTVenue venue, LTGameMode mode)
    {
        var game = ZenriVik.LTGame.Instance;
        Mode = game.CurrentMode = mode;
        inGame = true;
        gameTimer = 0f;
        breadHealth = game.Bread.health;
        game.Session.Level = new LevelSession(venue, mode);
        game.Session.Level.Begin();
        ZenriVik.LTGame.Events.Raise(ZenriVik.GameEvents.LevelStarted, "level", game.CurrentLevel);
    }

    /// <summary>
    /// Leaves the running level: its session ends and the bread stops.
    /// </summary>
    public void AbandonLevel()
    {
        inGame = false;
        var session = ZenriVik.LTGame.Instance.Session;
        if (session.Level != null)
        {
            session.Level.End();
        }
    }

    public void RestartLevel(System.Action onReloaded)
    {
        GameServices.Get<ZenriVik.Services.ILevelTransition>().Reload(0.5f, 1f, onReloaded);
    }

    public void PauseGame()
    {
        Paused = true;
        UnityEngine.Time.timeScale = 0f;
    }

    public void UnpauseGame()
    {
        UnpauseGame(null);
    }

    public void UnpauseGame(System.Action onUnpaused)
    {
        Paused = false;
        UnityEngine.Time.timeScale = 1f;
        if (onUnpaused != null)
        {
            onUnpaused();
        }
    }

    /// <summary>
    /// Each frame: the level's timer runs while it is played.
    /// </summary>
    public void Update()
    {
        if (inGame && Playable && !Paused)
        {
            gameTimer += UnityEngine.Time.deltaTime;
        }
    }

    public bool ControlOverlaysHiddenByOption;

    public bool MouseDragIndicatorHiddenByOption;

    /// <summary>Set while a level runs; the bread moves only then.</summary>
    public bool inGame;

    /// <summary>True while the player has control (not paused, not in an intro or end).</summary>
    public bool Playable { get { return inGame && !Paused; } }

    public LTGameMode Mode;

    /// <summary>The health of the bread being played.</summary>
    public BreadHealth breadHealth;

    /// <summary>Weight added to the bread by what sticks to it.</summary>
    public float breadWeight;

    /// <summary>Cleared while a scripted camera move takes the camera from the player.</summary>
    public bool PermitCameraInput = true;
}
