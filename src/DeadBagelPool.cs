/*
 * Spawns BagelSplit objects from a fixed-capacity GameObjectPool, keeping a first-in first-out
 * queue of what it spawned so the oldest can be reused.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DeadBagelPool : MonoBehaviour
{
    public GameObjectPool Pool;
    private Queue<BagelSplit> m_spawnedBagels = new Queue<BagelSplit>();

    public BagelSplit Spawn(Vector3 position = default(Vector3), Quaternion rotation = default(Quaternion), Action<GameObject> constructor = null)
    {
        // When the pool is full, the oldest bagel is put to sleep, parented back under this object
        // and despawned, which frees a slot for the new spawn.
        if (Pool.AllocatedCount == Pool.Capacity)
        {
            var deadBagel = m_spawnedBagels.Dequeue();
            deadBagel.Sleep();

            deadBagel.ParentTo(gameObject, true);
            Pool.DeSpawn(deadBagel.gameObject);
        }

        var bs = Pool.Spawn(position, rotation, constructor).GetComponent<BagelSplit>();
        m_spawnedBagels.Enqueue(bs);
        return bs;
    }
}
