/// <summary>
/// The ways to play a venue. The names are part of the save keys and of the leaderboard names.
/// </summary>
public enum LTGameMode
{
    Undefined,
    Tutorial,
    Story,
    CheeseHunt,
    Demolish,
    Circuit,
    ZeroGravity,
    FreeRoam,
    FreeRoamWholemeal,
}
