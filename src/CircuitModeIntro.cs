/*
 * Intro state for circuit levels: takes level control, freezes the bread, plays the level-title
 * transition, and when that finishes starts the level and moves to "Play".
 */
using UnityEngine;

public class CircuitModeIntro : BaseLevelIntroState {

    protected override void OnEnter() {
        base.OnEnter();

        Game.CurrentLevel.AquireControl();

        //Freeze Bread
        Game.Bread.Model.IsKinematic = true;

        // Position the level preview camera.
        Game.IntroSequence.FadeInBackdrop();
        Game.IntroSequence.PlayTransitionToLevel(Game.Levels.Current.Title, OnTransitionedToLevel);
    }

    void OnTransitionedToLevel() {
        Game.CurrentLevel.StartLevel();
        AttemptTransition("Play");
    }

}
