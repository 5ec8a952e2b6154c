/// <summary>
/// An inclusive span of values from Min to Max.
/// </summary>
public struct Range<T>
{
    public T Min;
    public T Max;

    public Range(T min, T max)
    {
        Min = min;
        Max = max;
    }
}
