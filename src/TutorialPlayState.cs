using UnityEngine;
using Engine.Systems.FSM;
using Update = GameLogic.Update;
using GameLogic;
using ZenriVik;

/// <summary>
/// Tutorial play state. Depleting edibility respawns the bread instead of losing, and no grade or
/// progress is recorded.
/// </summary>
public class TutorialPlayState : BasePlayState
{
    [SerializeField] private TutorialEndLevelController _endLevelController;
    public Transform _respawnTransform;

    protected override void OnInit()
    {
        base.OnInit();

        AddSignalHandler<BreadBecameInedibleSignal>(OnBreadEdibilityDepleted);
        AddSignalHandler<PresentedOnPlateSignal>(OnBreadPresentedOnPlate);
    }

    protected override void OnEnter()
    {
        base.OnEnter();
        Game.MainCamera.GetComponent<CameraEffectController>().DepthOfFieldOn = true;

        Game.HUDView.StatsBar.Show(immediate: true);
        // The timer is hidden in the tutorial, yet time is still uploaded on a win.
        Game.HUDView.StatsBar.TimeRoot.SetActive(false);
    }

    protected override void OnExit()
    {
        base.OnExit();
        Game.MainCamera.GetComponent<CameraEffectController>().DepthOfFieldOn = false;
    }

    protected override void OnMainMenuLevelLoaded()
    {
        // Leaving the tutorial for the main menu preselects Story mode.
        MainMenuState.SelectedMode = LTGameMode.Story;
        LTGame.MainMenuLogic.StateMachine.Goto(MainMenuStates.ModeSelect, includeAnimation: false);
        GotoState(GameLogic.States.MainMenu);
    }

    private void OnBreadPresentedOnPlate(IStateSignal stateSignal)
    {
        if (GameManager.Instance.inGame)
        {
            if (LTGame.Instance.HasMinimumCoverageToEndLevel)
                OnGameWon();
            else
                OnTriedToFinishButNotToasted();
        }
    }

    private void OnGameWon()
    {
        EndGame();
        // The won event is raised with empty data, so listeners get no venue or grade for the
        // tutorial.
        var data = new System.Collections.Generic.Dictionary<string, object>();
        
        LTGame.Events.Raise(GameEvents.LevelWon, data);

        GotoState(States.TutorialEnd);
    }


    public void EndGame()
    {
        GameManager.Instance.inGame = false;

        var ltGame = LTGame.Instance;
        var bread = ltGame.Bread;

        var time = GameManager.Instance.gameTimer;

        if (!bread.InvincibilityCheat) BasePlayState.UploadScore((int)(time * 1000));

        Game.HUDView.ToastMeter.Hide();

      

        _endLevelController.ShowWinScreen();

        LTGame.Instance.Session.Level.End();

        GameManager.Instance.ShowControlOverlays = false;
    }

    public void OnTriedToFinishButNotToasted()
    {
        Debug.Log("Not toasted enough yet " + GameManager.Instance.breadHealth.toastCoverageTop + " && " + GameManager.Instance.breadHealth.toastCoverageBottom);
    }

    protected virtual void OnBreadEdibilityDepleted(IStateSignal stateSignal)
    {
        // The bread is teleported to _respawnTransform, and inGame stays true.
        Game.Bread.TeleportTo(_respawnTransform);
    }

    private void RevealToastPrompt()
    {
        _endLevelController.RevealToastPrompt();
    }

    protected override void OnExecute()
    {
        base.OnExecute();

        var playing = GameManager.Instance.inGame;

        if (playing && LTGame.Instance.HasMinimumCoverageToEndLevel)
        {
            RevealToastPrompt();
        }
    }
}
