using UnityEngine;
using Engine.Cameras;
using ZenriVik;


namespace ZenriVik
{
/// <summary>
/// Intro for free roam: targets the camera on the free-roam bread and lets it move, then plays the
/// level transition.
/// </summary>
public class FreeRoamIntroState : GameState
{
    protected override void OnEnter()
    {
        Debug.Log("Entering free roam intro state");
        // Let the state machine handle logic like  whether to
        // freeze Bread when this state is entered.
        base.OnEnter();

        // Set up some local aliases so we don't have to navigate as
        // many properties.
        Level level = Game.CurrentLevel;

        // Set Bread as the camera's active target.
        Debug.Log("Selecting bread");
        // Uses the level before the null check below, so a null level fails here first.
        level.PlayableBread.SetCameraTargetToFreeRoamBread();
        level.PlayableBread.Bread.Model.IsKinematic = false;

        Debug.Log("should have spawned Bread");

        // Only logs a warning; execution carries on.
        if (level == null)
        {
            Debug.LogWarning("FreeRoamIntroState.OnEnter: Game.CurrentLevel is null");
        }

        level.AquireControl();


            BaseLevelIntroState.DoLevelIntroSoundShenanigans(Game);
        // Position the level preview camera.
        Game.IntroSequence.FadeInBackdrop();
        Game.IntroSequence.PlayTransitionToLevel(Game.Levels.Current.Title, OnTransitionedToLevel);
    }

    protected override void OnExit()
    {
        base.OnExit();

        GameServices.Get<IAudioService>().LerpSfxVolume(0.8f, 5.0f);
    }


    void OnTransitionedToLevel()
    {
        Game.CurrentLevel.StartLevel();
        AttemptTransition("Play");
    }

}
}
