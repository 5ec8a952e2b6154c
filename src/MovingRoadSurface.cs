/*
 * On a collision with a bread body's collider, broadcasts BreadHitRoad carrying that body's
 * controller; other collisions are ignored.
 */
using UnityEngine;

public class MovingRoadSurface : MonoBehaviour
{
    void OnCollisionEnter(Collision collision)
    {
        BreadBody body = BreadBody.Find(collision.collider);

        if (body != null)
        {
            ZenriVik.LTGame.Broadcast<BreadHitRoad>(new BreadHitRoad(body.Controller));
        }
    }
}
