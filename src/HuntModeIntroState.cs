/// <summary>
/// Plays the hunt mode level intro. On entry it takes control of the level, runs the shared intro
/// sound setup, fades in the backdrop and plays the titled transition. That transition's callback
/// starts the level and moves to hunt mode play. On exit it asks the audio service to lerp the
/// effects volume with 0.8 and 5.
/// </summary>
public class HuntModeIntroState : ZenriVik.GameState
{
    protected override void OnEnter()
    {
        base.OnEnter();
        if (Game.CurrentLevel == null)
        {
            UnityEngine.Debug.LogWarning("LevelIntroState.OnEnter: Game.CurrentLevel is null");
        }

        Game.CurrentLevel.AquireControl();
        BaseLevelIntroState.DoLevelIntroSoundShenanigans(Game);

        Game.IntroSequence.FadeInBackdrop();
        Game.IntroSequence.PlayTransitionToLevel(Game.Levels.Current.Title, OnTransitionedToLevel, true);
    }

    private void OnTransitionedToLevel()
    {
        Game.CurrentLevel.StartLevel();
        GotoState(GameLogic.States.HuntModePlay);
    }

    protected override void OnExit()
    {
        base.OnExit();
        GameServices.Get<IAudioService>().LerpSfxVolume(0.8f, 5f);
    }
}
