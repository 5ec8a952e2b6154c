/// <summary>
/// Counts the levels lost in a row; the invincibility pickup is offered to a player who keeps losing.
/// </summary>
public static class InvincibilityCheat
{
    public static int LevelsLost { get; private set; }

    public static void OnLevelLost()
    {
        LevelsLost++;
    }
}
