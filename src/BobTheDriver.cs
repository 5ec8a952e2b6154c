using UnityEngine;

/// <summary>
/// The epilogue car's driver: what the driving states tell him to do with the pedals.
/// </summary>
public class BobTheDriver : MonoBehaviour
{
    public RunningCar Car;

    public bool IsAccelerating;

    public bool IsClutching;

    [SerializeField]
    private float _shockDuration = 2f;

    /// <summary>
    /// The bread reaching the driver is the signal the epilogue's play state ends on.
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {
        BreadBody body = BreadBody.Find(collision.collider);

        if (body != null)
        {
            ZenriVik.LTGame.Broadcast(new BreadTouchedBobSignal(this));
        }
    }

    /// <summary>
    /// The driver's fright at the bread on his windscreen; onComplete runs when it has played.
    /// </summary>
    public void PlayShockSequence(System.Action onComplete)
    {
        StartCoroutine(ShockRoutine(onComplete));
    }

    private System.Collections.IEnumerator ShockRoutine(System.Action onComplete)
    {
        yield return new WaitForSeconds(_shockDuration);
        onComplete.SafeInvoke();
    }
}
