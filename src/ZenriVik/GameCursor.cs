namespace ZenriVik
{
    /// <summary>
    /// The mouse cursor as the game shows it: visible in menus, hidden and held in play.
    /// </summary>
    public class GameCursor
    {
        public bool Visible;

        public bool Locked;
    }
}
