using ZenriVik;

/// <summary>
/// The demolish mode, whose levels also hold their time limits and grade scores.
/// </summary>
[System.Serializable]
public class DemolishModeAsset : GameModeAsset
{
    /// <summary>
    /// The mode's level in a venue, or null.
    /// </summary>
    public DemolishLevelAsset this[LTVenue venue]
    {
        get { return LevelList.Find(l => l.Venue == venue) as DemolishLevelAsset; }
    }
}
