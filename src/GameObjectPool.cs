using System;
using System.Collections.Generic;

using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Spawns move entries from m_unallocatedInstances to m_allocatedInstances; m_allInstances holds
/// every member and is indexed by id.
/// </summary>
[Serializable]
public class GameObjectPool : MonoBehaviour, IGameObjectPool
{
  /// <summary>
  ///   A prefab hosting a MonoBehaviour class matching this object pool.
  /// </summary>
  public GameObject Prefab;

  /// <summary>
  ///   An container to place the generator into once a new generator is serialized.
  /// </summary>
  public GameObject ContainerGo;

  /// <summary>
  /// Spawn returns null once AllocatedCount equals this value, so a capacity of 0 blocks every
  /// spawn.
  /// </summary>
  public int Capacity;

  /// <summary>
  ///   These are the instances that are currently active and should be serialized out with a scene.
  /// </summary>
  /// <remarks>It is quite possible that an instance that is allocated has become deactivated internally.</remarks>
  [SerializeField, HideInInspector]
  private List<GameObject> m_allocatedInstances = new List<GameObject>();

  /// <summary>
  ///   These are the instances that are active and may be serialized out, they have just been 
  ///   recycled and will be reused.  
  /// </summary>
  /// <remarks>
  ///   It is quite possible that an instance that is expected to be unallocated has actually
  ///   internally marked itself as active.
  /// </remarks>
  [HideInInspector, SerializeField]
  private List<GameObject> m_unallocatedInstances = new List<GameObject>();

  /// <summary>
  /// These are the instances that make up the total pool.
  /// </summary>
  [HideInInspector, SerializeField]
  private List<GameObject> m_allInstances = new List<GameObject>();


  
  /// <summary>
  /// Gets the total count of allocated instances.
  /// </summary>
  public int AllocatedCount
  {
    get
    {
      return this.m_allocatedInstances.Count;
    }
  }

  public GameObject this[int id]
  {
    get
    {
      return this.Retrieve(id);
    }
  }

  /// <summary>
  /// Gets the name of the prefab which this object pool spawns.
  /// </summary>
  public string PrefabName
  {
    get
    {
      return this.Prefab.name;
    }
  }

  /// <summary>
  /// No allocation happens here; an id outside 0 to Count-1 throws ArgumentOutOfRangeException.
  /// </summary>
  public GameObject Retrieve(int id)
  {
    return this.m_allInstances[id];
  }

  /// <summary>
  /// Bypasses the allocated and unallocated lists, so AllocatedCount and Capacity do not count this
  /// instance.
  /// </summary>
  public GameObject SpawnInstance(int id, Vector3 position = new Vector3(), Quaternion rotation = new Quaternion(), Action<GameObject> constructor = null)
  {
    var instance = this.Retrieve(id);
    instance.transform.position = position;
    instance.transform.rotation = rotation;
    // The constructor runs before SetActive(true), so its setup is in place when OnEnable fires.
    if (constructor != null)
    {
      constructor(instance);
    }

    instance.SetActive(true);
    return instance;
  }
  
  public T Spawn<T>(Vector3 position = new Vector3(), Quaternion rotation = new Quaternion(), Action<GameObject> constructor = null) where T : Component
  {
    var go = this.Spawn(position, rotation, constructor);
    return go.GetComponent<T>();
  }
  
  public GameObject Spawn(Vector3 position = new Vector3(), Quaternion rotation = new Quaternion(), Action<GameObject> constructor = null)
  {
    var instance = this.Retrieve();
    if (instance == null)
      return null;
    
    instance.transform.position = position;
    instance.transform.rotation = rotation;
    
    if (constructor != null) 
      constructor(instance);

    instance.SetActive(true);
    return instance;
  }

  /// <summary>
  /// Deactivate an instance, and return it back to the original position.
  /// </summary>
  /// <param name="instance">The instance to deactivate.</param>
  public void DeSpawn(GameObject instance)
  {
    if (instance == null)
    {
      return;
    }

    instance.SetActive(false);
    instance.transform.localPosition = Vector3.zero;
    instance.transform.localRotation = Quaternion.identity;
    // Recycle throws for a non-member, but only after it has been deactivated and reset.
    this.Recycle(instance);
  }

  public void Clear()
  {
    if (this.m_allocatedInstances.Count > 0)
    {
      // Iterates a copy because DeSpawn removes entries from m_allocatedInstances; enumerating the
      // live list would throw InvalidOperationException.
      List<GameObject> all = new List<GameObject>(this.m_allocatedInstances);
      foreach (GameObject o in all)
      {
        this.DeSpawn(o);
      }
    }
  }

  /// <summary>
  /// Retrieve an instance off of the pool.
  /// </summary>
  /// <returns>The instance that is not used.</returns>
  private GameObject Retrieve()
  {
    // Capacity is checked first and returns null silently; only an empty free list logs an error.
    if (this.m_allocatedInstances.Count == this.Capacity)
      return null;

    if (this.m_unallocatedInstances.Count == 0)
    {
      Debug.LogError("All instances allocated.");
      return null;
    }

    var lastIndex = this.m_unallocatedInstances.Count - 1;
    var lastAvailable = this.m_unallocatedInstances[lastIndex];
    // A destroyed entry compares equal to null, is dropped from the free list and is returned as null.
    this.m_unallocatedInstances.RemoveAt(lastIndex);
    if (lastAvailable != null)
    {
      this.m_allocatedInstances.Add(lastAvailable);
    }

    return lastAvailable;
  }
  
  /// <summary>
  /// Recycle back onto the stack as being unallocated.
  /// </summary>
  /// <param name="instance">The instance to recycle.</param>
  private void Recycle(GameObject instance)
  {
    if (!this.m_allInstances.Contains(instance))
    {
      throw new Exception("Instance was not allocated from this pool.");
    }

    // An instance already in the free list is not added again.
    this.m_allocatedInstances.Remove(instance);
    if (!this.m_unallocatedInstances.Contains(instance))
      this.m_unallocatedInstances.Add(instance);
  }
}
