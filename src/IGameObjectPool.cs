using UnityEngine;

/// <summary>
/// A pool of GameObjects that takes its instances back.
/// </summary>
public interface IGameObjectPool
{
    void DeSpawn(GameObject instance);
}
