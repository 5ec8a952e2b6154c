/*
 * Trigger volume that tracks which colliders are inside it and raises Impact for each entering
 * collider. SubImpactNoise uses Contains to pick the sensor for a collision.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ImpactSensor : MonoBehaviour
{
    public event Action<ImpactSensor> Impact;

    public string AudioClipName;
    public bool IsImpacting;
    public Collider Collider;

    private HashSet<Collider> m_overlappingColliders = new HashSet<Collider>();

    public bool Contains(Collider collider)
    {
        return m_overlappingColliders.Contains(collider);
    }

    private void OnTriggerEnter(Collider other)
    {
        m_overlappingColliders.Add(other);
        // Raised after the set is updated, so handlers already see the new collider as contained.
        if (Impact != null) Impact(this);
    }

    private void OnTriggerExit(Collider other)
    {
        m_overlappingColliders.Remove(other);
    }
}
