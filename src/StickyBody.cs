/*
 * Subscribes to OnStick on each listed StickySurface and sets Stuck once any of them reports
 * contact; nothing here resets it.
 */
using UnityEngine;
using System.Collections.Generic;

public class StickyBody : MonoBehaviour
{
    [SerializeField]
    private List<StickySurface> StickySurfaces;
    public bool Stuck;

    void Awake()
    {
        // StickySurfaces must be assigned before Awake, since a null list throws here.
        foreach (var stickySurface in StickySurfaces)
        {
            stickySurface.OnStick += OnStickToSurface;
        }
    }

    private void OnStickToSurface(StickySurface stickySurface, StickySurface otherStickySurface)
    {
        Stuck = true;
        Debug.Log("Stuck");
    }
}
