using UnityEngine;

/// <summary>
/// Holds what is spawned during a level under the level, so it goes when the level goes.
/// </summary>
public class EntityPool : MonoBehaviour
{
    public GameObject Spawn(Object prefab, Vector3 position, Quaternion rotation)
    {
        var copy = Instantiate(prefab, position, rotation);
        var spawned = copy as GameObject ?? ((Component)copy).gameObject;
        spawned.transform.SetParent(transform, true);
        return spawned;
    }

    public T Spawn<T>(Object prefab, Vector3 position, Quaternion rotation) where T : Component
    {
        return Spawn(prefab, position, rotation).GetComponent<T>();
    }
}
