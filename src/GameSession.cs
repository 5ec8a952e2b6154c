/// <summary>
/// The play session: the level being played, while one is.
/// </summary>
public class GameSession
{
    public LevelSession Level;
}
