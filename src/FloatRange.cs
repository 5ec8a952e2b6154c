using System;

/// <summary>
/// A range of floats from <see cref="Start"/> to <see cref="End"/>.
/// </summary>
[Serializable]
public class FloatRange
{
    public float Start;
    public float End;

    public FloatRange(float start, float end)
    {
        Start = start;
        End = end;
    }
}
