namespace ZenriVik
{
    /// <summary>
    /// The kinds of bread; the values index the spawner's prefab list.
    /// </summary>
    public enum BreadTypes
    {
        Wholemeal = 0,
        None = -1,
    }
}
