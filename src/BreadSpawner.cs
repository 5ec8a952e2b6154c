using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Bread spawner is used to instantiate bread prefabs based on an input selection
/// </summary>
public class BreadSpawner : MonoBehaviour 
{

    [SerializeField]
    private List<GameObject> _breadTypes;

    public GameObject SpawnBread(ZenriVik.BreadTypes type, Vector3 position, Quaternion rotation, Transform parent = null)
    {
        // The enum value indexes the list, so _breadTypes must follow the order of
        // ZenriVik.BreadTypes.
        GameObject spawnedBread = (GameObject)Instantiate(_breadTypes[(int)type]);
        // The name is copied from the prefab to drop the "(Clone)" suffix that Instantiate adds.
        spawnedBread.name = _breadTypes[(int)type].name;
        spawnedBread.transform.position = position;
        spawnedBread.transform.rotation = rotation;
        if (parent != null)
        {
            spawnedBread.transform.parent = parent;
        }

        return spawnedBread;
    }
}
