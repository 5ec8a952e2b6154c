/// <summary>
/// The game's local users (Game.User).
/// </summary>
public class Users
{
}
