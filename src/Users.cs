/// <summary>
/// The game's local users (Game.User); there is one.
/// </summary>
public class Users
{
    private readonly User[] m_users = { new User() };

    /// <summary>
    /// Null for an index with no user.
    /// </summary>
    public User this[int index]
    {
        get { return index >= 0 && index < m_users.Length ? m_users[index] : null; }
    }
}
