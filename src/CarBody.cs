/*
 * HitBump fires the animator's "Bump" trigger, while OnHitBump starts a coroutine that swings
 * BootHinge's transform from its current pose to OpenedBootTransform's pose over BootPopDuration
 * seconds. The coroutine writes the hinge transform directly each frame, rotation by Slerp and
 * position by Lerp, and snaps it to the exact target once the loop ends.
 */
using UnityEngine;
using System.Collections;

public class CarBody : MonoBehaviour
{
    [SerializeField]
    private Animator _animator;

    public Rigidbody BootHinge;
    public Transform OpenedBootTransform;
    public Vector3 BootOpenRotation;
    public float BootPopDuration = 0.5f;

    [ExposedMethod("HitBump")]
    public string TestPopBoot = "Pop the Boot";

    public void OnHitBump()
    {
        StartCoroutine(PopBootRoutine());
    }

    public void HitBump()
    {
        _animator.SetTrigger("Bump");
    }

    private IEnumerator PopBootRoutine()
    {
        var startingRotation = BootHinge.transform.rotation;
        var startingPosition = BootHinge.transform.position;

        float elapsedTime = 0.0f;

        // A zero duration still runs one pass, where the division gives infinity and Clamp01
        // yields 1. A negative duration skips straight to the final snap.
        while (elapsedTime <= BootPopDuration)
        {
            elapsedTime += Time.deltaTime;
            // With a 0.5 s duration and 0.1 s frames, progress goes 0.2, 0.4 and so on, held at 1
            // once elapsed passes the duration.
            var progressPct = Mathf.Clamp01(elapsedTime / BootPopDuration);

            BootHinge.transform.rotation = Quaternion.Slerp(startingRotation, OpenedBootTransform.rotation, progressPct);
            BootHinge.transform.position = Vector3.Lerp(startingPosition, OpenedBootTransform.position, progressPct);
            yield return null;
        }

        BootHinge.transform.rotation = OpenedBootTransform.rotation;
        BootHinge.transform.position = OpenedBootTransform.position;
    }
}
