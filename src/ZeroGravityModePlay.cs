/*
 * Runs zero-gravity gameplay. On entry it sets up the fuel HUD and the camera effects, makes every
 * non-static renderer occludable, and places a starting-area volume at the bread; music is delayed
 * until the bread first leaves that volume. A plate signal with enough toast coverage grades the
 * run from time, fuel and edibility, records progress, uploads the time and shows the win screen.
 * Running out of edibility leads to OnLost. Both outcomes clear inGame, show their screen and try
 * the "End" transition. Exit undoes the fuel meter, depth of field, fog and audio cutoff.
 */
using UnityEngine;
using System.Linq;
using ZenriVik;

public class ZeroGravityModePlay : BasePlayState
{
    public Shader TransparencyShader;
    [SerializeField]
    private ZeroGravityEndLevelController _endLevelController;

    public StartingAreaVolume StartingVolumePrefab;

    /// <summary>
    /// Holds the OccludableObject component added to each non-static renderer in OnEnter.
    /// </summary>
    private System.Collections.Generic.List<OccludableObject> m_allOccludableObjects = new System.Collections.Generic.List<OccludableObject>();

    protected override void OnInit()
    {
        base.OnInit();

        AddSignalHandler<PresentedOnPlateSignal>(OnWon);
        AddSignalHandler<BreadBecameInedibleSignal>(OnBreadEdibilityDepleted);
    }

    protected virtual void OnBreadEdibilityDepleted(Engine.Systems.FSM.IStateSignal stateSignal)
    {
        InvincibilityCheat.OnLevelLost();
        OnLost();
    }

    protected override void OnEnter()
    {
        // Reset before base.OnEnter so that each entry can play the delayed music once.
        m_musicPlayed = false;
        base.OnEnter();

        Game.MainCamera.enabled = true;

        Game.HUDView.SetHealthText("Fuel");
        Game.HUDView.StatsBar.Show(immediate: true);
        LTGame.Instance.HUDView.SetHealthText("Edibility");
        Game.HUDView.ShowFuelMeter();
        
        // The grip meter is hidden in this mode.
        Game.HUDView.StatsBar.GripMeterRoot.SetActive(false);

        _endLevelController.ConcealToastPrompt();
        Game.CurrentLevel.Bread.GrabTimeEnabled = false;

        // Depth of field follows the bread's root rigidbody.
        Game.DoFTarget.Target = Game.Bread.Model.RootRigidbody.transform;
        Game.MainCamera.GetComponent<CameraEffectController>().DepthOfFieldOn = true;
        var fog = GetCameraEffect("GlobalFog");
        if (fog != null) fog.enabled = true;

        // Each non-static renderer gets an OccludableObject that uses TransparencyShader for its
        // transparent look.
        var allRendererInScene = GameObject.FindObjectsOfType<Renderer>().Where(x => !x.gameObject.isStatic);
        foreach (var renderer in allRendererInScene)
        {
            var control = renderer.AddComponent<OccludableObject>();
            control.TransparentShader = TransparencyShader;
            m_allOccludableObjects.Add(control);
        }

        ZeroGravityModeIntro.SetLowpassCutoutFrequencyToZeroG();

        // The starting volume is placed at the bread's position, so the bread begins inside it.
        // Exiting it starts the music.
        var startingVolume = GameObject.Instantiate(StartingVolumePrefab, Game.Bread.transform.position, Quaternion.identity) as StartingAreaVolume;

        if (startingVolume != null)
       {
            startingVolume.OnExited += () => {
                OnExitedStartingVolume(startingVolume);
            };
        }
    }

    private void OnExitedStartingVolume(StartingAreaVolume area)
    {
        PlayMusicDelayed();
    }

    /// <summary>
    /// Left empty so that no music plays during the intro; PlayMusicDelayed starts it instead.
    /// </summary>
    protected override void PlayMusicOnIntro() { }

    private bool m_musicPlayed;
    protected void PlayMusicDelayed()
    {
        // The flag lets only the first exit from the starting volume schedule music. The delay is
        // random, from 4 to 8 seconds, and the method is called by its name, "PlayMusic".
        if (m_musicPlayed) return;
        
        Invoke("PlayMusic", Random.Range(4f, 8f));
        m_musicPlayed = true;
    }
    
    protected override void OnExit()
    {
        StopAllCoroutines();
        base.OnExit();

        Game.HUDView.HideFuelMeter();
        Game.MainCamera.GetComponent<CameraEffectController>().DepthOfFieldOn = false;
        var fog = GetCameraEffect("GlobalFog");
        if (fog != null) fog.enabled = false;
        ZeroGravityModeIntro.SetLowpassCutoutFrequencyToNormal();
    }

    protected override void OnExecute()
    {
        base.OnExecute();

        var playing = GameManager.Instance.inGame;

        if (playing)
            LTGame.Instance.HUDView.Time = GameManager.Instance.gameTimer;

        // Runs every tick while coverage is enough, so the toast prompt is revealed again and
        // again.
        if (playing && LTGame.Instance.HasMinimumCoverageToEndLevel)
        {
            _endLevelController.RevealToastPrompt();
        }
    }

    private void OnWon(Engine.Systems.FSM.IStateSignal stateSignal)
    {
        if (GameManager.Instance.inGame)
        {
            if (LTGame.Instance.HasMinimumCoverageToEndLevel)
            {
                // Cleared first so that later plate or tick calls see the game as over.
                GameManager.Instance.inGame = false;

                var ltGame = LTGame.Instance;

                var venue = ltGame.Session.Level.LTVenue;
                var time = GameManager.Instance.gameTimer;

                var fuel = ltGame.Bread.GetComponent<BreadZeroGThrustersController>().Fuel;
                var edibility = GameManager.Instance.breadHealth.edibility;

                // The grade depends on elapsed time, remaining thruster fuel and edibility.
                var grade = LTScore.GetZeroGravityGrade(time, fuel, (float)edibility);

                var data = new System.Collections.Generic.Dictionary<string, object>();
                data.Add("venue", LTGame.Instance.CurrentLevel.Venue);
                data.Add("grade", grade);
                data.Add("fuel", fuel);
                data.Add("edibility", (float)edibility);

                LTGame.Events.Raise(GameEvents.LevelWon, data);

                // The venue snapshot must come before OnZeroGravityLevelCleared, so
                // GetNewlyUnlockedVenue can find a venue the clear has just opened.
                var unlockedVenues = GetUnlockedVenues(LTGameMode.ZeroGravity);

                LTProgress.OnZeroGravityLevelCleared(venue, grade, time, fuel, (float)edibility);

                GameManager.Instance.ShowControlOverlays = false;

                Game.HUDView.ToastMeter.Hide();

                // Uploads the time as truncated milliseconds. Unlike story play, no cheat check is
                // made here.
                BasePlayState.UploadScore((int)(time * 1000));

                _endLevelController.ShowWinScreen(GetNewlyUnlockedVenue(unlockedVenues, LTGameMode.ZeroGravity), venue);

                AttemptTransition("End");

                // The last argument is true when remaining fuel is at most 100.
                GameServices.Get<AchievementsService>().OnZeroGravityLevelCleared(venue, grade, fuel <= 100f);
            }
            else
            {
                Debug.Log("Not toasted enough yet " + GameManager.Instance.breadHealth.toastCoverageTop + " && " + GameManager.Instance.breadHealth.toastCoverageBottom);
            }
        }
    }

    private void OnLost()
    {
        // The level is over: the clock and the bread's controls stop, as on a win.
        GameManager.Instance.inGame = false;
        GameManager.Instance.ShowControlOverlays = false;

        Game.HUDView.ToastMeter.Hide();

        RaiseLoseEvent();

        // The lose screen is passed a toast coverage of 0 whatever coverage the bread had.
        _endLevelController.ShowLoseScreen(toastCoverage: 0);

        AttemptTransition("End");
    }
}
