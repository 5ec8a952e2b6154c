using UnityEngine;

/// <summary>
/// The halves of a broken bagel: asleep while pooled, woken when spawned.
/// </summary>
public class BagelSplit : MonoBehaviour
{
    public void Sleep()
    {
        foreach (Rigidbody body in GetComponentsInChildren<Rigidbody>())
        {
            body.Sleep();
        }
    }

    public void Wake()
    {
        foreach (Rigidbody body in GetComponentsInChildren<Rigidbody>())
        {
            body.WakeUp();
        }
    }
}
