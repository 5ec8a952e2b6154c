/*
 * Runs the final checkpoint. Activation raises a pillar through animator bools, and claiming plays
 * a scripted finish. The finish disables camera input, makes the bread's root rigidbody kinematic
 * and pins it to HoldTransform with an AlignTransform. For GravitateDuration it runs three
 * coroutines in parallel with a loop that draws the body to the hold. It then waits PredropDelay
 * and releases the body to physics. On fixed delays it shakes, plays the fireworks launch sound
 * and triggers the explosion, then launches the bread upward and restores camera input.
 */
using System.Collections;
using Assets.Scripts.Core;
using UnityEngine;

public class LastCheckpointMarkup: CheckpointMarkupBase
{
    [ExposedMethod("PlayClaimSequence")]
    public string TestClaimRoutine = "Claim Sequence";

    public CheckpointPlate Plate;
    public Animator PillarAnimator;
    public Transform HoldTransform;
    public ParticleSystem SmokeParticlePrefab;
    public GoalExplosionStart Exploder;

    [SerializeField]
    private AnimationCurve _pitchCorrectionCurve;

    /// <summary>
    /// Both offsets default to the same value, so the reel-in moves nothing unless one of them is
    /// changed.
    /// </summary>
    public Vector3 InitialBagelHoldOffset = new Vector3(0.0f,0.0f,1.6f);
    public Vector3 FinalBagelHoldOffset = new Vector3(0.0f,0.0f,1.6f);
    /// <summary>
    /// Shared by the reel-in, pitch and pan coroutines and the approach loop, so all of them finish
    /// together.
    /// </summary>
    public float GravitateDuration = 1.0f;
    public float PredropDelay = 1.0f;
    public float ConfinedPitchAngle = 30.0f;
    /// <summary>
    /// Added to angleX once per frame and not scaled by time. At 60 frames per second over one
    /// second, a rate of 2 adds about 120.
    /// </summary>
    public float AutoPanCameraRate = 2.0f;
    public float FinalExplosiveForceIntensity = 2.0f;

    public override void Activate()
    {
        base.Activate();
        // Claimed is cleared so a reactivated pillar starts unclaimed.
        PillarAnimator.SetBool("Claimed",false);
        PillarAnimator.SetBool("PillarActive",true);
    }

    public override void Claim()
    {
        PlayClaimSequence();
    }

    public override void Deactivate()
    {
        base.Deactivate();
        PillarAnimator.SetBool("Claimed",false);
        PillarAnimator.SetBool("PillarActive",false);
    }

    public override void HighlightAsNext()
    {
    }

    public void PlayClaimSequence()
    {
        // The sequence acts on LTGame.Instance.Bread rather than on a racer passed in.
        StartCoroutine(PlayClaimRoutine(ZenriVik.LTGame.Instance.Bread));
    }

    private IEnumerator ConstrainCameraPitchRoutine(ThirdPersonCamera camera, float pitch, float duration)
    {
        float time = 0.0f;
        float initialPitch = camera.angleY;
        while(time < duration)
        {
            time += Time.deltaTime;
            float progress = Mathf.Clamp01(time / duration);
            progress = _pitchCorrectionCurve.Evaluate(progress);

            // LerpAngle takes the short way around: from 350 toward 30 it passes through 0, a
            // 40-degree turn.
            float newPitch = Mathf.LerpAngle(initialPitch,pitch,progress);
            camera.angleY = newPitch;
            yield return null;
        }
    }

    private IEnumerator ReelInHold(float duration)
    {
        float gravitateTime = 0.0f;
        while(gravitateTime < duration)
        {
            gravitateTime+= Time.deltaTime;
            float progress = Mathf.Clamp01(gravitateTime/duration);
            Vector3 newOffset = Vector3.Lerp(InitialBagelHoldOffset,FinalBagelHoldOffset,progress);
            HoldTransform.localPosition = newOffset;
            yield return null;
        }
    }

    private IEnumerator AutoPanCameraRoutine(ThirdPersonCamera camera, float spinRate, float duration)
    {
        float time = 0.0f;
        while(time < duration)
        {
            time += Time.deltaTime;
            camera.angleX += spinRate;
            yield return null;
        }
    }

    private IEnumerator PlayClaimRoutine(BreadControl bread)
    {
        var drumroll = AudioService.PlayUISound("CircuitLastCheckpointDrumroll");
        // Looped only if playback actually started; the explosion callback stops it.
        if(drumroll.Active)
        {
            drumroll.Loop = true;
        }

        // Restored at the end of the sequence, after the explosion is triggered.
        GameManager.Instance.PermitCameraInput = false;
        var rb = bread.Model.RootRigidbody;
        var alignScipt = rb.gameObject.AddComponent<AlignTransform>();
        if(alignScipt != null)
        {
            Destroy(alignScipt);
        }

        // Position and rotation alignment start off so the loop below, not the aligner, moves the
        // body.
        alignScipt = rb.gameObject.AddComponent<AlignTransform>();
        alignScipt.TargetTM = HoldTransform;
        HoldTransform.localPosition = InitialBagelHoldOffset;
        alignScipt.Position.Enabled = false;
        alignScipt.Rotation.Enabled = false;
        // Kinematic with colliders off so physics and contacts do not fight the scripted motion.
        rb.isKinematic = true;
        bread.CollidersEnabled = false;

        StartCoroutine(ReelInHold(GravitateDuration));
        StartCoroutine(ConstrainCameraPitchRoutine(bread.Camera.PlayCamera, ConfinedPitchAngle, GravitateDuration));
        StartCoroutine(AutoPanCameraRoutine(bread.Camera.PlayCamera, AutoPanCameraRate,GravitateDuration));

        bread.Camera.ShakeCamera.PlayShake(1.0f, 4.0f, 2.0f);

        alignScipt.Rotation.Enabled = true;

        PillarAnimator.SetBool("Claimed", true);

        float timeToMantlePoint = 0.0f;
        float toMantleTime = GravitateDuration;
        // Each frame lerps from the current position, so it covers that frame's progress fraction
        // of the remaining gap. With GravitateDuration 0 the loop is skipped and the snap below
        // places the body.
        while(timeToMantlePoint < GravitateDuration)
        {
            timeToMantlePoint += Time.deltaTime;
            float progress = Mathf.Clamp01(timeToMantlePoint / toMantleTime);
            var newPosition = Vector3.Lerp(rb.transform.position, HoldTransform.position, progress);
            rb.transform.position = newPosition;

            yield return null;
        }
        rb.transform.position = HoldTransform.position;

        // From here the aligner holds the body at the hold point.
        alignScipt.Position.Enabled = true;
        alignScipt.Rotation.Enabled = true;
        HoldTransform.localPosition = FinalBagelHoldOffset;
        StopCoroutine("AutoPanCameraRoutine");

        PillarAnimator.SetBool("PillarActive", false);

        var smoke = (ParticleSystem) ParticleSystem.Instantiate(SmokeParticlePrefab,rb.position, rb.rotation);
        smoke.ParentTo(rb, true);
        // The body hangs for PredropDelay. Then the aligner is removed and physics and colliders
        // return, so the body drops.
        yield return new WaitForSeconds(PredropDelay);

        Destroy(alignScipt);
        bread.CollidersEnabled = true;
        rb.isKinematic = false;
        // Fixed timings after the drop: the shake at 1 s, the launch sound at 1.2 s and the
        // explosion at 1.5 s.
        yield return new WaitForSeconds(1.0f);

        Exploder.TriggerShake();
        yield return new WaitForSeconds(0.2f);
        var fireworksLaunchSfx =AudioService.PlayUISound("CircuitLastCheckpointFireworksLaunch");
        yield return new WaitForSeconds(0.3f);
        // The callback stops the drumroll and the launch sound if they are still playing.
        Exploder.TriggerExplosion(() => 
            {
                if(drumroll.Active)
                {
                    drumroll.Stop();
                }
                if(fireworksLaunchSfx.Active)
                {
                    fireworksLaunchSfx.Stop();
                }
            });
        // The upward push is added after the explosion is triggered.
        bread.ExplosiveForce += UnityEngine.Vector3.up * FinalExplosiveForceIntensity;
        GameManager.Instance.PermitCameraInput = true;
    }
}
