/*
 * Finds a GameObjectPool by its prefab's name, ignoring case, and clears every pool at once.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Aggregate pool for an entire hierarchy of pools.
/// </summary>
[Serializable]
public class PrefabPoolCollection : MonoBehaviour
{
  public List<GameObjectPool> Entries = new List<GameObjectPool>();

  public GameObjectPool this[string prefabName]
  {
    get
    {
      // A linear search where the first match wins; null is returned when no pool's prefab name
      // matches.
      var target = this.Entries.Find(x => string.Compare(x.PrefabName, prefabName, StringComparison.OrdinalIgnoreCase) == 0);
      return target;
    }
  }
  
  public GameObjectPool this[GameObject prefab]
  {
    get
    {
      return this[prefab.name];
    }
  }
  
  public GameObjectPool this[Transform prefabTm]
  {
    get
    {
      return this[prefabTm.gameObject.name];
    }
  }

  public void Reset()
  {
    foreach (var pool in this.Entries)
    {
      // Each pool despawns its allocated instances back onto its free list.
      pool.Clear();
    }
  }
}
