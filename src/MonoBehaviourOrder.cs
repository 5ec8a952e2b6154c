/// <summary>
/// Positions in the order scripts run after a scene loads, counted in frames.
/// </summary>
public static class MonoBehaviourOrder
{
    public const int Second = 1;
}
