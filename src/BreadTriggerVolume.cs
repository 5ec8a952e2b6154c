using UnityEngine;

/// <summary>
/// A trigger that tells its subclass when a bread enters it.
/// </summary>
public class BreadTriggerVolume : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        var body = BreadBody.Find(other);
        if (body != null && body.Controller != null)
        {
            OnBreadEnter(body.Controller);
        }
    }

    protected virtual void OnBreadEnter(BreadControl bread)
    {
    }
}
