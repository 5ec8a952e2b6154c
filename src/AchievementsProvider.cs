/// <summary>
/// A platform's achievements, unlocked through AchievementsService.
/// </summary>
public interface AchievementsProvider
{
    void UnlockAchievement(LTAchievements achievement);
}
