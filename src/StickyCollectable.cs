/*
 * Component carrying an IsCollected flag and a private list of sticky surfaces.
 */
using UnityEngine;
using System.Collections.Generic;

public class StickyCollectable : MonoBehaviour
{
    private List<StickySurface> StickySurfaces;

    public bool IsCollected;

    void OnCollisionEnter(Collision collision)
    {
    }
}
