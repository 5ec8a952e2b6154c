/// <summary>
/// An inclusive range of values, from Min to Max.
/// </summary>
public class Range<T>
{
    public T Min;
    public T Max;

    public Range(T min, T max)
    {
        Min = min;
        Max = max;
    }
}
