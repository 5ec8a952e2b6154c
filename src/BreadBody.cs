/*
 * Maps a collider to the BreadBody of its attached rigidbody, either directly or through a
 * BreadSection on that rigidbody.
 */
using UnityEngine;

public class BreadBody : MonoBehaviour
{
    public BreadControl Controller;

    public static BreadBody Find(Collider collider)
    {
        var rb = collider.attachedRigidbody;
        if (rb == null) return null;

        var section = rb.GetComponent<BreadSection>();
        var body = rb.GetComponent<BreadBody>();

        // A BreadBody on the rigidbody wins over a section's Body.
        return body != null ? body : (section != null ? section.Body : null);
    }
}
