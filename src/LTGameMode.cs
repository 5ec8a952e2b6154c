/// <summary>
/// The ways a level can be played. Undefined outside a level.
/// </summary>
public enum LTGameMode
{
    Undefined,
    Story,
    FreeRoam,
    FreeRoamWholemeal,
    Circuit,
    Demolish,
    CheeseHunt,
    ZeroGravity,
    Tutorial
}
