/*
 * Play state for free roam. Entry hides the stats bar, disables grab time, and takes control and
 * starts the level; exit shows the stats bar again. A reload retargets the camera to the free-roam
 * bread and re-enters "Play". Loading a level goes to "Intro", and each frame the cursor follows
 * the active control scheme.
 */
using Engine.Systems.FSM;
using ZenriVik;
using UnityEngine;
using UnityEngine.UI;

namespace ZenriVik
{
public class FreeRoamPlayState : BasePlayState
{
    protected override void OnLevelReloaded()
    {
        Level level = Game.CurrentLevel;
        level.PlayableBread.SetCameraTargetToFreeRoamBread();
        AttemptTransition("Play");
    }

    protected override void OnEnter()
    {
        base.OnEnter();

        Game.HUDView.StatsBar.gameObject.SetActive(false);
        Game.CurrentLevel.Bread.GrabTimeEnabled = false;

        Game.CurrentLevel.AquireControl();
        Game.CurrentLevel.StartLevel();
    }
    

    /// <summary>
    /// Keyboard and mouse always show the cursor, and a gamepad shows it only while the game is not
    /// playable. Any other scheme hides it.
    /// </summary>
    void UpdateCursor() {
        bool shouldShow = false;
        switch (Game.Player.ControlSelection.ActiveScheme) {
            case ControlSchemes.KeyboardAndMouse:
                shouldShow = true;
                break;
            case ControlSchemes.Gamepad:
                shouldShow = !GameManager.Instance.Playable;
                break;
        }
        Game.Cursor.Visible = shouldShow;
    }

    protected override void OnExecute() {
        base.OnExecute();
        UpdateCursor();
    }

    protected override void OnExit() {
        Game.HUDView.StatsBar.gameObject.SetActive(true);
        base.OnExit();
    }

    protected override void OnLevelLoaded(LTVenue venue, LTGameMode mode) {
        AttemptTransition("Intro");
    }
}
}
