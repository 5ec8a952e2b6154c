/*
 * Lets a pooled instance return itself to the pool that spawned it.
 */
using UnityEngine;

public class PooledObject : MonoBehaviour
{
  public IGameObjectPool Pool;
  public int Id;
  public void Recycle()
  {
    Pool.DeSpawn(this.gameObject);
  }
}
