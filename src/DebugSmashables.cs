/*
 * Each frame, finds every Smashable in the scene and rebuilds BadSmashables from those whose
 * smashedPrefab is unset, so the public list shows the current ones in the Inspector.
 */
using System.Collections.Generic;
using UnityEngine;

public class DebugSmashables : MonoBehaviour
{
    public List<Smashable> BadSmashables = new List<Smashable>();

    private void Update()
    {
        var smashables = FindObjectsOfType<Smashable>();

        BadSmashables.Clear();

        if (smashables != null)
        {
            foreach (var smashable in smashables)
            {
                if (smashable.smashedPrefab == null)
                {
                    BadSmashables.Add(smashable);
                }
            }
        }
    }
}
