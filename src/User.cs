/// <summary>
/// A local user of the game, with the input devices and contexts it plays with.
/// </summary>
public class User
{
    private readonly UserInput m_input = new UserInput();

    public UserInput Input
    {
        get { return m_input; }
    }
}
