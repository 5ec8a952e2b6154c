using System;
using System.Collections.Generic;

using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Like GameObjectPool, but each spawn picks a free instance at random and recycled instances are
/// moved under this transform.
/// </summary>
public class MultiGameObjectPool : MonoBehaviour, IGameObjectPool
{
  public List<GameObject> Prefabs;

  /// <summary>
  /// An container to place the generator into once a new generator is serialized.
  /// </summary>
  public GameObject ContainerGo;

  /// <summary>
  /// Spawn returns null once AllocatedCount reaches this value; a capacity of 0 blocks every spawn.
  /// </summary>
  public int Capacity;

  /// <summary>
  /// These are the instances that are currently active and should be serialized out with a scene.
  /// </summary>
  /// <remarks>It is quite possible that an instance that is allocated has become deactivated internally.</remarks>
  [SerializeField, HideInInspector]
  private List<GameObject> m_allocatedInstances = new List<GameObject>();

  /// <summary>
  /// These are the instances that are active and may be serialized out, they have just been 
  /// recycled and will be reused.  
  /// </summary>
  /// <remarks>
  /// It is quite possible that an instance that is expected to be unallocated has actually
  /// internally marked itself as active.
  /// </remarks>
  [SerializeField, HideInInspector]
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

  public GameObject Retrieve(int id)
  {
    return this.m_allInstances[id];
  }

  /// <summary>
  /// Bypasses the allocated and unallocated lists, so AllocatedCount and Capacity ignore this
  /// instance.
  /// </summary>
  public GameObject SpawnInstance(int id, Vector3 position = new Vector3(), Quaternion rotation = new Quaternion(), Action<GameObject> constructor = null)
  {
    var instance = this.Retrieve(id);
    instance.transform.position = position;
    instance.transform.rotation = rotation;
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
    // Unlike the GameObject overload, a full or empty pool throws here instead of returning null.
    if (go == null)
    {
      throw new Exception("Failed to spawn instance.");
    }

    return go.GetComponent<T>();
  }
  
  public GameObject Spawn(Vector3 position = new Vector3(), Quaternion rotation = new Quaternion(), Action<GameObject> constructor = null)
  {
    var instance = this.Retrieve();
    if (instance != null)
    {
      instance.transform.position = position;
      instance.transform.rotation = rotation;

      // Runs before activation so OnEnable sees the configured instance.
      if (constructor != null)
      {
        constructor(instance);
      }

      instance.SetActive(true);
      return instance;
    }

    return null;
  }

  /// <summary>
  /// Despawns the GameObject that owns the component; a null component is ignored.
  /// </summary>
  public void DeSpawn(Component componentOfInstance)
  {
    if (componentOfInstance != null)
    {
      this.DeSpawn(componentOfInstance.gameObject);
    }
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
    this.Recycle(instance);
  }

  public void Clear()
  {
    if (this.m_allocatedInstances.Count > 0)
    {
      // Copy first: DeSpawn removes from m_allocatedInstances while this loop runs.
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
    if (this.m_allocatedInstances.Count == this.Capacity)
      return null;

    if (this.m_unallocatedInstances.Count == 0)
    {
      Debug.LogError("All instances allocated.");
      return null;
    }

    // The int overload excludes the upper bound: with 3 free instances randomIdx is 0, 1 or 2.
    var randomIdx = UnityEngine.Random.Range(0, this.m_unallocatedInstances.Count);
    var newlyAllocated = this.m_unallocatedInstances[randomIdx];
    // A destroyed entry compares equal to null and is dropped from the free list.
    this.m_unallocatedInstances.RemoveAt(randomIdx);
    if (newlyAllocated != null)
    {
      this.m_allocatedInstances.Add(newlyAllocated);
    }

    return newlyAllocated;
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

    // Setting parent keeps the world position, so the zero local position from DeSpawn was
    // relative to the previous parent.
    instance.transform.parent = this.transform;

    this.m_allocatedInstances.Remove(instance);
    if (!this.m_unallocatedInstances.Contains(instance))
      this.m_unallocatedInstances.Add(instance);


  }
}
