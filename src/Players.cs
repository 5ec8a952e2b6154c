using System.Collections.Generic;

/// <summary>
/// The game's players (LTGame.Players); there is one.
/// </summary>
public class Players
{
    public readonly List<Player> PlayerList = new List<Player> { new Player() };

    public Player this[int index]
    {
        get { return PlayerList[index]; }
    }
}
