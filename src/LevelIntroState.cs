/*
 * Runs the story level intro. On entry it enables the main camera with its fish-eye effect, takes
 * control of the level, clears its flags and schedules the note reveal. If the current asset is a
 * story level with an intro note, a copy of the note is placed under the notes container and
 * revealed. After that, any input starts the level and its titled transition, which ends in
 * gameplay. Without a note the level starts straight away.
 */
using Assets.Scripts.Core;
using ZenriVik.UI;
using UnityEngine;

public class LevelIntroState : ZenriVik.GameState
{
    /// <summary>
    /// Set once the level has been started, so later input cannot start it a second time.
    /// </summary>
    private bool m_transitioning;
    /// <summary>
    /// Set when the note has been revealed, or skipped because there is none. Input before that is
    /// ignored.
    /// </summary>
    private bool m_noteShown;
    protected override void OnEnter()
    {
        base.OnEnter();
        Game.MainCamera.enabled = true;
        Game.MainCamera.TryComponent<CameraEffectController>(fx => fx.FishEyeEffect.enabled = true);

        m_noteShown = false;
        m_transitioning = false;

        if (Game.CurrentLevel == null)
        {
            Debug.LogWarning("LevelIntroState.OnEnter: Game.CurrentLevel is null");
        }
        Game.CurrentLevel.AquireControl();
        // The reveal is scheduled through Invoke rather than called directly inside OnEnter.
        Invoke("RevealNoteDelayed", 0);
        
        BaseLevelIntroState.DoLevelIntroSoundShenanigans(Game);
    }

    private void RevealNoteDelayed()
    {
        Game.IntroSequence.FadeInBackdrop();

        // A null level (a non-story asset) or a level without a note takes the else branch.
        ZenriVik.StoryLevelAsset level = Game.Levels.Current as ZenriVik.StoryLevelAsset;
        if(level && level.IntroNote)
        {
            Game.IntroSequence.IntroNote = Instantiate<IntroNoteUI>(level.IntroNote);
            Game.IntroSequence.IntroNote.transform.parent = Game.IntroSequence.NotesContainer;
            Game.IntroSequence.IntroNote.transform.position = Vector3.zero;
            Game.IntroSequence.PlayNoteReveal(OnNoteDisplayed);
        }
        else
        {
            OnNoteDisplayed();
            TransitionToLevel();
        }
    }

    private void OnNoteDisplayed()
    {
        m_noteShown = true;
    }

    private void TransitionToLevel()
    {
        m_transitioning = true;
        Game.CurrentLevel.StartLevel();
        ZenriVik.StoryLevelAsset level = Game.Levels.Current as ZenriVik.StoryLevelAsset;
        if(level == null)
        {
            throw new System.Exception("Attempted to start story mode level using non story mode level asset.");
        }
        Game.IntroSequence.PlayTransitionToLevel(level.Title, OnTransitionedToLevel, level.ShowIntroPopup);

        GameServices.Get<IAudioService>().LerpSfxVolume(0.8f, 5f);
    }

    protected override void OnExecute()
    {
        base.OnExecute();
        // Escape is excluded so it does not skip the note.
        bool anyInput = Input.anyKeyDown && !Input.GetKeyDown(KeyCode.Escape);
        // A pad button counts while it is held, not only when pressed. The menu button is
        // excluded.
        anyInput |= InControl.InputManager.ActiveDevice.AnyButton 
            && !InControl.InputManager.ActiveDevice.MenuWasPressed;
        if(m_noteShown && !m_transitioning)
        {
            if(anyInput)
                TransitionToLevel();
        }
    }

    private void OnTransitionedToLevel()
    {
        GotoState(GameLogic.States.GamePlay);
    }
}
