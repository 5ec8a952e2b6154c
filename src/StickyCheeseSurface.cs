/*
 * Component carrying a MaxAngle setting, 90 degrees by default.
 */
using UnityEngine;

public class StickyCheeseSurface : MonoBehaviour
{
    public float MaxAngle = 90.0f;

    void OnCollisionStay(Collision collisionInfo)
    {
        
    }
}
