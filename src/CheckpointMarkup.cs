/*
 * Drives one ordinary checkpoint's visuals through its states: highlighted as next, active,
 * claimed and deactivated. Activate and HighlightAsNext swap which particle system plays and
 * toggle the shadow plate. Claiming smashes the plate and fades the lights out in a coroutine.
 */
using System.Collections;
using UnityEngine;

public class CheckpointMarkup: CheckpointMarkupBase
{
    [ExposedMethod("HighlightAsNext")]
    public string TestHighlightAsNext = "Highlight as Next";

    public CheckpointPlate Plate;
    public ParticleSystem ActivateCheckpointPrefab;
    public ParticleSystem ActiveParticles;
    public ParticleSystem NextCheckpoint;
    public MeshRenderer ShadowPlate;
    public Light[] Lights;

    public override void Activate()
    {
        base.Activate();

        // The argument true also stops child particle systems.
        NextCheckpoint.Stop(true);
        ShadowPlate.enabled = false;

        gameObject.SetActive(true);
        ActiveParticles.Play();
        // A fresh copy of the burst effect is spawned at the plate on each activation and is not
        // parented or tracked here.
        GameObject.Instantiate(ActivateCheckpointPrefab, Plate.transform.position, Quaternion.identity);
        Plate.Reveal();

        foreach (var l in Lights)
        {
            l.enabled = true;
        }
    }

    public override void HighlightAsNext()
    {
        ActiveParticles.Stop();
        NextCheckpoint.Play(true);
        ShadowPlate.enabled = true;
    }

    public override void Claim()
    {
        // StartCoroutine needs this GameObject to be active; the fade then runs over the following
        // frames.
        StartCoroutine(ClaimRoutine());

    }

    private IEnumerator ClaimRoutine()
    {
        ActiveParticles.Stop();
        Plate.Claim();

        // Intensity falls linearly from 1 to 0 over one second, whatever it was before. At 0.25 s
        // every light sits at 0.75.
        float time = 0.0f;
        float duration = 1.0f;
        while (time < duration)
        {
            time += Time.deltaTime;
            float pct = Mathf.Clamp01(time/duration);
            foreach (var l in Lights)
            {
                l.intensity = 1.0f - pct;
            }

            yield return null;
        }

        foreach (var l in Lights)
        {
            l.enabled = false;
        }
    }

    public override void Deactivate()
    {
        base.Deactivate();

        foreach(var l in Lights)
        {
            l.enabled = false;
        }

        Plate.Conceal();
    }

}
