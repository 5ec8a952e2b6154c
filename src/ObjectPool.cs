/*
 * Generic pool with free items on a stack and handed-out items in a list: Append seeds the stack,
 * Retrieve pops the most recently pushed item into the list, and Recycle moves it back.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using Object = UnityEngine.Object;

#pragma warning disable 1591
[Serializable]
public class ObjectPool<T> : Object
{
  /// <summary>
  /// Gets the instance types available to this object pool.
  /// </summary>
  public int Count;
  
  public int Capacity;

  [UnityEngine.SerializeField]
  private List<T> m_allocatedInstances = new List<T>();
  
  [UnityEngine.SerializeField]
  private Stack<T> m_unallocatedInstances = new Stack<T>();
  
  public T Retrieve()
  {
    // When no free item is left, this returns default(T), which is null for reference types,
    // rather than growing the pool.
    if (this.m_unallocatedInstances.Count == 0)
      return default(T);

    var last = m_unallocatedInstances.Pop();
    m_allocatedInstances.Add(last);
    return last;
  }

  public void Recycle(T instance)
  {
    if (!m_allocatedInstances.Contains(instance))
    {
      throw new Exception("Instance was not allocated from this pool.");
    }

    this.m_allocatedInstances.Remove(instance);
    m_unallocatedInstances.Push(instance);
  }

  public void Append(params T[] instances)
  {
    foreach (var instance in instances)
    {
      this.m_unallocatedInstances.Push(instance);
    }
  }

  public void Clear()
  {
    // Only free items are dropped; handed-out items stay listed and can still be recycled later.
    this.m_unallocatedInstances = new Stack<T>();
  }
}
#pragma warning restore 1591
