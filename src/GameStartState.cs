/// <summary>
/// The game state GameLogic keeps for GameStart; nothing enters it, and it does nothing.
/// </summary>
public class GameStartState : ZenriVik.GameState
{
}
