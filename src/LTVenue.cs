/// <summary>
/// The game's places. The names are part of the save keys ("Kitchen" + "Story" + "BestGrade") and
/// of the leaderboard names, so they must not change.
/// </summary>
public enum LTVenue
{
    Tutorial,
    Kitchen,
    Lounge,
    Bedroom,
    Bathroom,
    Garage,
    Garden,
    PetrolStation,
    Epilogue,
}
