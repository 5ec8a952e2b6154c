using System.Linq;
using UnityEngine;

/// <summary>
/// Service that abstracts the different <see cref="AchievementsProvider"/> and allows code to unlock achievements
/// without needing to know what platform the game is running on.
/// </summary>
public class AchievementsService : MonoBehaviour, IService, IGameService
{
    private AchievementsProvider[] _providers;

    protected void Awake()
    {
        _providers = new AchievementsProvider[]
            {
                #if UNITY_STANDALONE
                    new SteamAchievementsProvider()
                #endif
            };
    }

    public void OnStoryLevelCleared(LTVenue venue, EGrades grade, BreadControl bread)
    {
        CheckLevelCompletionAchievements(LTGameMode.Story, venue, grade);

        BreadEdibility edibility = GameManager.Instance.breadHealth.edibility;

        if (bread.InvincibilityCheat)
        {
            UnlockAchievement(LTAchievements.StoryRunWithInvincibilityCheat);
        }

        else if ((float)edibility >= 100f)
        {
            UnlockAchievement(LTAchievements.StoryRunFullEdibilityWithNoInvincibilityCheat);
        }

        else if ((float)edibility <= 1f)
        {
            UnlockAchievement(LTAchievements.StoryRunLowEdibility);
        }

        DynamicBreadTexture texture = bread.health.GetComponent<DynamicBreadTexture>();

        if (texture != null)
        {
            if (texture.NumberOfBurnersUsed > 1)
            {
                UnlockAchievement(LTAchievements.ToastFromTwoDifferentBurners);
            }

            if (texture.jamPercentBottom > 0.5f && texture.jamPercentTop > 0.5f)
            {
                UnlockAchievement(LTAchievements.StoryRunBothSidesWithJam);
            }

            if (texture.butterPercentBottom > 0.5f && texture.butterPercentTop > 0.5f)
            {
                UnlockAchievement(LTAchievements.StoryRunBothSidesWithButter);
            }
        }
    }

    public void OnCheeseHuntLevelCleared(LTVenue venue, EGrades grade, bool fullIntegrity)
    {
        CheckLevelCompletionAchievements(LTGameMode.CheeseHunt, venue, grade);

        if (fullIntegrity)
        {
            UnlockAchievement(LTAchievements.CheeseHuntRunFullIntegrity);
        }
    }

    public void OnDemolishLevelCleared(LTVenue venue, EGrades grade)
    {
        CheckLevelCompletionAchievements(LTGameMode.Demolish, venue, grade);
    }

    public void OnCircuitLevelCleared(LTVenue venue, EGrades grade)
    {
        CheckLevelCompletionAchievements(LTGameMode.Circuit, venue, grade);
    }

    public void OnZeroGravityLevelCleared(LTVenue venue, EGrades grade, bool lowFuel)
    {
        CheckLevelCompletionAchievements(LTGameMode.ZeroGravity, venue, grade);

        if (lowFuel)
        {
            UnlockAchievement(LTAchievements.ZeroGravityRunLowFuel);
        }
    }

    private void CheckLevelCompletionAchievements(LTGameMode mode, LTVenue venue, EGrades grade)
    {
        var levels = LTEnumUtils.GetEnumList<LTVenue>();

        var completedAll = levels.All(v => v == LTVenue.Tutorial || venue == v || LTProgress.HasLevelBeenCleared(v, mode));

        if (completedAll)
            this.UnlockAchievement(LTEnumUtils.GetCompleteAllLevelsAchievementFor(mode));

        if (grade == EGrades.APlusPlus)
        {
             this.UnlockAchievement(LTEnumUtils.GetAPlusPlusOneLevelAchievementFor(mode));

            var appDone = completedAll && levels.All(
                v => v == LTVenue.Tutorial || v == venue ||
                     LTProgress.GetBestGradeForLevel(v, mode) == EGrades.APlusPlus);

            if (appDone)
                this.UnlockAchievement(LTEnumUtils.GetAPlusPlusAllLevelsAchievementFor(mode));
        }
    }

    public void UnlockAchievement(LTAchievements achievement)
    {
        foreach (AchievementsProvider provider in _providers)
        {
            provider.UnlockAchievement(achievement);
        }
    }
}
