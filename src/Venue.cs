/*
 * Scene marker that requires a PhysicsService component on its object.
 */
using UnityEngine;

[RequireComponent(typeof(PhysicsService))]
public class Venue : Scene
{
  private PhysicsService m_physics;
  
  private void Awake()
  {
    this.gameObject.EnsureComponent(ref this.m_physics);
  }
}
