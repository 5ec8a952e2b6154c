/*
 * Holds a racer's checkpoint progress and turns a boost into extra explosive force on its bread
 * body's controller. Boost does nothing when there is no BreadBody.
 */
using System.Collections.Generic;
using UnityEngine;

public class CircuitRacer: MonoBehaviour
{
    public CheckpointMarkupBase NextCheckpoint;
    public List<CheckpointMarkupBase> ClaimedCheckpoints = new List<CheckpointMarkupBase>();

    public void Boost(Vector3 force)
    {
        var bread = GetComponent<BreadBody>();
        if(bread!= null)
        {
            bread.Controller.ExplosiveForce += force;
        }
    }
}
