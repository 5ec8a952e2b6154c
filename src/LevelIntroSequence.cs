/*
 * Plays the timed intro of a level as coroutines on this component. Reveal waits, then reveals the
 * note. Dismiss plays the note's dismiss and then destroys it. The transition fades in the
 * backdrop, dismisses any note, shows the level name, plays the intro popup for the current mode,
 * plays the door sound, turns on control overlays, fades out the backdrop and calls onComplete,
 * hiding the level name four seconds later. All callbacks are optional and are skipped when null.
 */
using System.Collections;
using Assets.Scripts.Core;
using ZenriVik;
using UnityEngine;
using UnityEngine.Audio;
using Object = UnityEngine.Object;

public class LevelIntroSequence : MonoBehaviour
{
    public IntroNoteUI IntroNote;

    public AudioMixerGroup IntroNoteMixerGroup;

    public Transform NotesContainer;

    [ExposedMethod("PlayNoteReveal")]
    public string TestNoteReveal = "Test Note Reveal";

    [ExposedMethod("PlayNoteDismiss")]
    public string TestNoteDismiss = "Test Note Dismiss";

    [ExposedMethod("PlayTransitionToLevel")]
    public string TestPlayTransitionToLevel = "Test PlayTransitionToLevel";

    [ExposedMethod("RevealLevelName")]
    public string TestRevealLevel = "Test Reveal Level";

    public void FadeInBackdrop()
    {
        LTGame.Instance.IntroUI.NoteBackdrop.LerpTo(1, 0);
    }

    public void FadeOutBackdrop()
    {
        LTGame.Instance.IntroUI.NoteBackdrop.LerpTo(0, 1);
    }

    public void PlayNoteReveal(System.Action onRevealed)
    {
        StartCoroutine(RevealSequence(onRevealed));
    }


    IEnumerator RevealSequence(System.Action onRevealed)
    {
        // The one-second wait happens even without a note, so onRevealed always arrives at least
        // one second after the call.
        yield return new WaitForSeconds(1.0f);

        if (IntroNote != null)
        {
            IntroNote.Reveal();
            yield return new WaitForSeconds(1.0f);
        }

        if (onRevealed != null)
            onRevealed();
    }

    public void PlayNoteDismiss(System.Action onDismissed)
    {
        StartCoroutine(NoteDismissRoutine(onDismissed));
    }

    IEnumerator NoteDismissRoutine(System.Action onDismissed)
    {
        if (IntroNote != null)
        {
            // The note gets half a second to play its dismissal before its GameObject is
            // destroyed.
            IntroNote.Dismiss();
            yield return new WaitForSeconds(0.5f);
            IntroNote.gameObject.SafeDestroy();
        }

        if (onDismissed != null)
            onDismissed();
    }

    public void PlayTransitionToLevel(string levelName, System.Action onComplete, bool showPopup = true)
    {
        StartCoroutine(LevelTransitionRoutine(levelName, onComplete, showPopup));
    }

    public void RevealLevelName(string levelName)
    {
        LTGame.Instance.IntroUI.LevelNameIndicator.Text.text = levelName; 
        LTGame.Instance.IntroUI.LevelNameIndicator.Show();
    }

    private void DismissLevelName()
    {
        LTGame.Instance.IntroUI.LevelNameIndicator.Hide();
    }

    public void CloseDoor()
    {
        // The sound plays only inside the Try callback and is routed to IntroNoteMixerGroup.
        GameServices.Try<IAudioService>(service =>
        {
            var audioHandle = AudioService.PlayUISound("DoorClose");
            audioHandle.MixerGroup = IntroNoteMixerGroup;
        });
    }


    /// <summary>
    /// Maps each game mode to its HUD popup. Any other mode logs a warning and returns null, which
    /// the transition treats as having no popup.
    /// </summary>
    private BaseLevelIntroPopupUI GetLevelIntroPopup(LTGameMode mode)
    {
        switch (mode)
        {
            case LTGameMode.Story:
                return LTGame.Instance.HUDView.StoryIntroPopup;
            case LTGameMode.ZeroGravity:
                return LTGame.Instance.HUDView.ZeroGravityIntroPopup;
            case LTGameMode.CheeseHunt:
                return LTGame.Instance.HUDView.CheeseHuntIntroPopup;
            case LTGameMode.Demolish:
                return LTGame.Instance.HUDView.DemolishModeIntroPopup;
            case LTGameMode.FreeRoam:
                return LTGame.Instance.HUDView.FreeRoamIntroPopup;
            case LTGameMode.Circuit:
                return LTGame.Instance.HUDView.CircuitModeIntroPopup;
        }
        Debug.LogWarning("No intro popup for game mode \"" + mode + "\"");
        return null;
    }

    private IEnumerator LevelTransitionRoutine(string levelName, System.Action onComplete, bool showPopup = true)
    {
        FadeInBackdrop();

        if (IntroNote != null)
        {
            // Polls each frame until the dismiss callback sets the flag, so the level name cannot
            // appear before the note is gone.
            bool dismissed = false;
            PlayNoteDismiss(() => dismissed = true);

            while (!dismissed)
                yield return null;
        }

        RevealLevelName(levelName);

        yield return new WaitForSeconds(0.5f);

        if (showPopup)
        {
            // The popup follows the loaded scene's mode, not a parameter, and the routine waits
            // for the popup's Length.
            BaseLevelIntroPopupUI popup = GetLevelIntroPopup(LTGame.Instance.SceneManager.LoadedLTGameMode.Value);
            if (popup != null)
            {
                popup.Play();
                yield return new WaitForSeconds(popup.Length);
            }
        }

        CloseDoor();

        yield return new WaitForSeconds(0.5f);

        GameManager.Instance.ShowControlOverlays = true;

        FadeOutBackdrop();

        yield return new WaitForSeconds(0.2f);

        LTGame.Instance.HUDView.SetHealthText("Edibility");

        // With a note and a popup, onComplete comes about 1.7 seconds plus the popup length after
        // the start: 0.5 for the dismissal, then 0.5, 0.5 and 0.2. The level name stays up for
        // another 4 seconds.
        if (onComplete != null)
            onComplete();

        yield return new WaitForSeconds(4.0f);

        DismissLevelName();
    }
}
