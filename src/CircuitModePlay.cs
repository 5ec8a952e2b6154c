/*
 * Runs a timed checkpoint race as a play state. OnEnter must come first: it finds the scene's
 * CheckpointList and sets the first active checkpoint, which the signal handlers compare against.
 * Checkpoint-reached signals walk that list in order, claiming checkpoints and showing split times
 * against saved bests. Reset signals teleport the bread back to the last claimed checkpoint
 * through a coroutine that scales it in. OnExecute adds to the race timer until the last
 * checkpoint is passed; OnWon then grades the time, records progress and unlocks, uploads the
 * score, and after a delay shows the win screen and transitions to "End".
 */
using System.Collections;
using System.Collections.Generic;
using Engine.Cameras;
using Engine.Systems.FSM;
using ZenriVik;
using UnityEngine;
using LTGame = ZenriVik.LTGame;

public class CircuitModePlay : BasePlayState {
    [SerializeField] CircuitEndLevelController _endLevelController;
    private float _timeAtLastCheckpoint;
    /// <summary>
    /// Most recently claimed checkpoint. It stays null until the first claim, so a reset before
    /// then falls back to the bread's parent position.
    /// </summary>
    private CheckpointMarkupBase _lastCheckpoint;
    CheckpointList m_checkpoints;
    /// <summary>
    /// Only this checkpoint's reached signal counts. It becomes null once the last checkpoint is
    /// claimed.
    /// </summary>
    CheckpointMarkupBase m_activeCheckpoint;
    float m_raceTimer;
    public float SplitTimeStaySec = 4;
    /// <summary>
    /// Race-timer values taken at each intermediate checkpoint, passed to OnCircuitLevelCleared
    /// when the race is won.
    /// </summary>
    private List<float> _splitTimesList = new List<float>();
    private bool raceInProgress = true;
    private Coroutine _splitTimeRoutine;
  
    /// <summary>
    /// Maps normalized scale-in time to the bread's scale; the default linear curve grows it evenly
    /// from 0 to 1.
    /// </summary>
    [SerializeField] AnimationCurve _teleportScaleInCurve = AnimationCurve.Linear(0, 0, 1, 1);
    [SerializeField] float _scaleOutDuration = 0.1f;
    [SerializeField] float _scaleInDuration = 0.5f;

    protected override void OnInit() {
        base.OnInit();
        AddSignalHandler<CheckpointReaced>(OnCheckpointReached);
        AddSignalHandler<ResetPositionToLastCheckpoint>(ResetPosition);
    }

    /// <summary>
    /// The root rigidbody is made kinematic here and made non-kinematic again only at the end of
    /// RepositionBread. A reset that arrives while it is still kinematic, such as during a running
    /// reposition, is refused with a warning.
    /// </summary>
    private void ResetPosition(IStateSignal stateSignal) {
        if (GameManager.Instance.Playable) {
            var info = (ResetPositionToLastCheckpoint) stateSignal;
            var breadRB = info.Bread.rootRb;
            if (!breadRB.isKinematic) {
                breadRB.isKinematic = true;
                StartCoroutine(RepositionBread(info.Bread));
            } else {
                Debug.LogWarning("Trying to reset bagel position but rigidbody is still kinematic");
            }
        }
    }


    private IEnumerator RepositionBread(BreadControl bread) { 
        // Give time for the rigidbody to be sync'ed with the transform
        yield return new WaitForFixedUpdate();
        // Distance is switched off for the move and re-synced with Teleport once the scale-in
        // ends.
        if (bread.Distance) bread.Distance.enabled = false;
        bread.OnTeleportingBread();
        Rigidbody breadRb = bread.Model.RootRigidbody;
        Transform breadTransform = breadRb.transform;
        // Every child rigidbody, including inactive ones, is frozen so no part keeps moving while
        // the bread is placed.
        Rigidbody[] rigidBodies = bread.Model.GetComponentsInChildren<Rigidbody>(true);
        foreach (var rb in rigidBodies) {
            rb.isKinematic = true;
        }

        float outEffectTime = 0.0f;
        
        var deadPool = bread.Model.RootRigidbody.gameObject.GetComponentInChildren<DeadBagelPool>();
        // A pooled split bagel is spawned at the bread's current pose and detached, leaving a copy
        // behind while the real mesh is hidden and moved.
        var splitBagel = deadPool.Spawn(breadRb.transform.position, breadRb.transform.rotation);
        splitBagel.transform.parent = null;
        splitBagel.transform.position = breadRb.transform.position;
        splitBagel.transform.rotation = breadRb.transform.rotation;
        splitBagel.transform.localScale = Vector3.one;
        splitBagel.Wake();

        splitBagel.gameObject.SetActive(true);

        var mesh = bread.GetComponentInChildren<SkinnedMeshRenderer>();

        mesh.enabled = false;
        while (outEffectTime < _scaleOutDuration) {
            outEffectTime += Time.deltaTime;
        }

        Vector3 cur, next;
        
        // Before any checkpoint is claimed, the bread goes to its parent's position facing the
        // active checkpoint. Otherwise it goes to the spline segment that parents the last
        // checkpoint, raised 0.8 units, facing that segment's next control point.
        if (_lastCheckpoint == null) {
            cur = breadTransform.parent.position;
            next = m_activeCheckpoint.transform.position;
        } else {
            CurvySplineSegment splinePoint = _lastCheckpoint.transform.parent.GetComponent<CurvySplineSegment>();
            cur = splinePoint.transform.position + new Vector3(0.0f, 0.8f, 0.0f);
            next = splinePoint.NextControlPoint.transform.position;
        }

        breadTransform.position = cur;

        Vector3 offset = next - cur;
        // Only the yaw of the direction is kept; pitch is zeroed and roll is fixed at 90 degrees.
        Vector3 lookAt = Quaternion.LookRotation(offset).eulerAngles;
        lookAt.x = 0;
        lookAt.z = 90;
        breadTransform.rotation = Quaternion.Euler(lookAt);

        bread.Camera.PlayCamera.FaceDirection(breadTransform.forward);
        bread.Camera.PlayCamera.angleY = -30f;
        bread.GetComponentInChildren<TeleportVortex>().Appear();
        
        // The bread starts at 1% scale so it can grow back out of the vortex.
        breadTransform.localScale = Vector3.one * 0.01f;

        float inEffectTime = 0;
        mesh.enabled = true;
        while (inEffectTime < _scaleInDuration) {
            inEffectTime += Time.deltaTime;
            float progress = Mathf.Clamp01(inEffectTime / _scaleInDuration);
            progress = _teleportScaleInCurve.Evaluate(progress);
            // Adding 0.01 keeps the scale from dropping below that starting size. With a 0.5 s
            // duration and the linear curve, at 0.25 s progress is 0.5 and the scale becomes 0.51.
            breadTransform.localScale = Vector3.one * Mathf.Clamp01(progress + 0.01f);
            yield return null;
        }
        if (bread.Distance) {
            bread.Distance.Teleport(bread.Model.RootRigidbody.position);
            bread.Distance.enabled = true;
        }

        // Physics resumes only after the scale-in has finished.
        foreach (var rb in rigidBodies) {
            rb.isKinematic = false;
        }
        bread.AllowGrabs = false;
    }

    /// <summary>
    /// Checkpoints must be hit in list order. Touching a checkpoint that was already claimed, or
    /// one further ahead, is ignored because it is not m_activeCheckpoint.
    /// </summary>
    void OnCheckpointReached(IStateSignal stateSignal) {
        var signal = stateSignal as CheckpointReaced;
        if (signal != null) {
            
            Debug.Log("Checkpoint Reached");
            
            var signalCheckpoint = signal.Checkpoint;

            
            // We've touched the last checkpoint, so we dont care
            if (signalCheckpoint != m_activeCheckpoint) {
                return;
            }

            signalCheckpoint.Claim();

            _lastCheckpoint = signalCheckpoint;
        

            // NextCheckpoint returning null means the claimed checkpoint was the last one, which
            // ends the race as a win.
            m_activeCheckpoint = m_checkpoints.NextCheckpoint(signalCheckpoint);

            // Reached the end of the circuit race
            if (m_activeCheckpoint == null) {
                OnWon();
                return;
            }

            AudioService.PlayUISound("CircuitCheckpointHit");

            signal.Bread.NextCheckpoint = m_activeCheckpoint;
            m_activeCheckpoint.Activate();

            // The checkpoint after the new active one is highlighted so the player can see two
            // steps ahead.
            var nextNextCheckpoint = m_checkpoints.NextCheckpoint(m_activeCheckpoint);
            if (nextNextCheckpoint != null) {
                nextNextCheckpoint.HighlightAsNext();
            }

            // The split uses the race timer at the moment of the claim. The finishing checkpoint
            // returns earlier, so the list holds one entry per intermediate checkpoint.
            ShowSplitTime(m_raceTimer, signalCheckpoint);
                       
            _splitTimesList.Add(m_raceTimer);
        }
    }

    void ShowSplitTime(float time, CheckpointMarkupBase checkpoint) {
        // Stopping the earlier routine keeps its delayed Conceal from hiding this newer split
        // early.
        if (_splitTimeRoutine != null) {
            StopCoroutine(_splitTimeRoutine);
        }
        _splitTimeRoutine = StartCoroutine(ShowSplitTimeRoutine(time, checkpoint));
    }

    IEnumerator ShowSplitTimeRoutine(float time, CheckpointMarkupBase checkpoint) {
        Game.HUDView.CircuitHUD.SplitTimeUI.Time = time;
        Game.HUDView.CircuitHUD.SplitTimeUI.Reveal();

        // The best split is looked up by the checkpoint's index, and -1 means no saved split. For
        // example, 42.0 s against a saved 40.5 s shows a difference of +1.5, so a positive value
        // means slower.
        float savedSplitTime = LTProgress.GetBestSplitTimeForLevel(Game.CurrentLevel.Venue, m_checkpoints.IndexOf(checkpoint));
        if (savedSplitTime != -1.0f) {
            Debug.Log(time);
            Debug.Log(savedSplitTime);
            float splitDifference = time - savedSplitTime;
            Game.HUDView.CircuitHUD.SplitDifferenceUI.Time = splitDifference;
            Game.HUDView.CircuitHUD.SplitDifferenceUI.Reveal();
        }

        yield return new WaitForSeconds(SplitTimeStaySec);

        Game.HUDView.CircuitHUD.SplitTimeUI.Conceal();
        Game.HUDView.CircuitHUD.SplitDifferenceUI.Conceal();
    }

    /// <summary>
    /// The timer and the splits are reset before base.OnEnter runs.
    /// </summary>
    protected override void OnEnter() {
        m_raceTimer = 0;
        _lastCheckpoint = null;
        _splitTimesList.Clear();
        GameManager.Instance.PermitCameraInput = true;
        base.OnEnter();
        // This must be set before any checkpoint signal is handled, since OnCheckpointReached
        // compares against m_activeCheckpoint.
        m_checkpoints = FindObjectOfType<CheckpointList>();
        m_activeCheckpoint = m_checkpoints.First;

        // Assign the first checkpoint and add a CircuitRacer component to Bread
        CircuitRacer racer = Game.Bread.Model.RootRigidbody.AddComponent<CircuitRacer>();
        racer.NextCheckpoint = m_activeCheckpoint;

        BagelSpeedDolly speedDolly = Game.Bread.Camera.GetComponentInChildren<BagelSpeedDolly>();
        if (speedDolly != null) {
            speedDolly.enabled = true;
        }

        raceInProgress = true;

    }

    protected override void OnExecute() {
        base.OnExecute();

        if (raceInProgress) {
            // OnWon clears raceInProgress, so the HUD keeps showing the finishing time.
            m_raceTimer += Time.deltaTime;
            Game.HUDView.CircuitHUD.TimeUI.Time = m_raceTimer;
        }
    }

    protected override void OnRestartLevelRequested(IStateSignal stateSignal) {
        Game.Bread.Model.IsKinematic = true;
        // Stops any running reposition, split display or end routine so none of them acts on the
        // restarted level.
        StopAllCoroutines();
        GameManager.Instance.PermitCameraInput = true;
        base.OnRestartLevelRequested(stateSignal);

    }

    protected override void OnReturnToMenuRequested(IStateSignal stateSignal) {
        Game.Bread.Model.IsKinematic = true;
        StopAllCoroutines();
        base.OnReturnToMenuRequested(stateSignal);

    }

    protected override void OnExit() {
        base.OnExit();

        Game.HUDView.CircuitHUD.HideGripMeter();
        Game.HUDView.CircuitHUD.HideTimers();
        Game.HUDView.CircuitHUD.HideResetUI();

        // Bread and its TensionModifier are checked for null before the dolly lookup.
        BagelSpeedDolly speedDolly = Game.Bread != null && Game.Bread.Camera.TensionModifier != null
            ? Game.Bread.Camera.TensionModifier.GetComponent<BagelSpeedDolly>()
                : null;
        if (speedDolly != null) {
            speedDolly.enabled = false;
        }

        raceInProgress = true;
    }

    private void OnWon() {
        raceInProgress = false;

        LTVenue venue  = Game.Session.Level.LTVenue;
        float newBestTimeSeconds = m_raceTimer;
        bool hasCircuitStarsAlready = LTProgress.HasFinishedCircuitLevel(venue);
        // The old best is read before OnCircuitLevelCleared records the new result. A first clear
        // reports 0.
        float oldBestTimeSeconds = hasCircuitStarsAlready 
            ? LTProgress.GetBestGradeFloatAttributeForLevel(venue, LTGameMode.Circuit, LTPlaySessionAttribute.BestTime)
                : 0;
        EGrades grade = CalcGrade(newBestTimeSeconds);

        ZenriVik.LTGame.Events.Raise(GameEvents.LevelWon, new Dictionary<string, object>
        {
            {"venue", ZenriVik.LTGame.Instance.CurrentLevel.Venue},
            {"grade", grade}
        });
        
        // The score is uploaded in milliseconds, truncated; for example, 63.4567 s uploads as
        // 63456.
        BasePlayState.UploadScore((int)(newBestTimeSeconds*1000.0f));
        
        // Unlocked venues are captured before the clear is recorded, so GetNewlyUnlockedVenue can
        // compare the lists before and after.
        LTVenue[] oldUnlockedVenues = GetUnlockedVenues(LTGameMode.Circuit);
        LTProgress.OnCircuitLevelCleared(venue, grade, m_raceTimer, _splitTimesList);
        LTVenue? newlyUnlocked = GetNewlyUnlockedVenue(oldUnlockedVenues, LTGameMode.Circuit);

        GameManager.Instance.inGame = false;
        GameManager.Instance.ShowControlOverlays = false;

        _endLevelController.EndScreenUI.SetLabelsToScores(grade, m_raceTimer, hasCircuitStarsAlready, oldBestTimeSeconds);

        StartCoroutine(PlayLevelEndRoutine(newlyUnlocked, venue));
        GameServices.Get<AchievementsService>().OnCircuitLevelCleared(venue, grade);
    }

    IEnumerator PlayLevelEndRoutine(LTVenue? newlyUnlocked, LTVenue venue) {
        // Waits 6 seconds before the win screen, ending the session and leaving the level.
        yield return new WaitForSeconds(6.0f);

        _endLevelController.ShowWinScreen(newlyUnlocked, venue);

        LTGame.Instance.Session.Level.End();
        GameManager.Instance.ShowControlOverlays = false;


        GameManager.Instance.AbandonLevel();
        AttemptTransition("End");
    }

    /// <summary>
    /// Returns the index of the first threshold strictly above the time. For example, with Scores
    /// {60, 90, 120}, 75 s gives index 1, while 120 s or more gives F. Throws if the current level
    /// is not a CircuitModeLevelAsset.
    /// </summary>
    EGrades CalcGrade(float time) {
        CircuitModeLevelAsset csla = Game.Levels.Current as CircuitModeLevelAsset;

        if (csla == null) {
            throw new System.Exception("Expected current level to be of type CircuitModeLevelAsset");
        }

        float[] scores = csla.Scoring.Scores;
        // Return early on first score that the player reached
        for (int i = 0; i < scores.Length; i++) {
            if (scores[i] > time) {
                return (EGrades) i;
            }
        }
        return EGrades.F;
    }

    void OnLost() {
        RaiseLoseEvent();

        _endLevelController.ShowLoseScreen(0);
        
        AttemptTransition("End");
    }
}
