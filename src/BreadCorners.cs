/// <summary>
/// The bread's four corners; the values index per-corner arrays.
/// </summary>
public enum BreadCorners
{
    BottomLeft = 0,
    BottomRight = 1,
    TopLeft = 2,
    TopRight = 3,
}
