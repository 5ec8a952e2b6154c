/*
 * Counts the distinct colliders on the chosen layers touching this object, rebuilding the set each
 * physics step: FixedUpdate clears it and OnCollisionStay refills it.
 */
using System.Collections.Generic;
using UnityEngine;

public class BreadSectionCollisionCounter : MonoBehaviour
{


    public int NumberOfCollisions
    {
        get { return _collidingObjects.Count; }
    }

    public LayerMask LayerMask { get; set; }

    protected void FixedUpdate()
    {
        _collidingObjects.Clear();
    }

    protected void OnCollisionStay(Collision c)
    {
        if (IsInLayerMask(c.gameObject, LayerMask))
        {
            _collidingObjects.Add(c.collider);
        }
    }

    private static bool IsInLayerMask(GameObject obj, LayerMask mask)
    {
        // Tests the bit for the object's layer: layer 9 counts only if bit 1 << 9, value 512, is
        // set in the mask.
        return ((mask.value & (1 << obj.layer)) > 0);
    }

    public void OnTeleportingBread()
    {
        _collidingObjects.Clear();
    }

    private readonly HashSet<Collider> _collidingObjects = new HashSet<Collider>();
}
