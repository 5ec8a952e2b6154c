using UnityEngine;

/// <summary>
/// Places new objects in the running level.
/// </summary>
public interface ISpawner : IGameService
{
    GameObject Spawn(Object prefab, Vector3 position, Quaternion rotation);

    T Spawn<T>(Object prefab, Vector3 position, Quaternion rotation) where T : Component;
}
