/// <summary>
/// What a spreader puts on the bread.
/// </summary>
public enum Spread
{
    Jam,
    Butter,
}
