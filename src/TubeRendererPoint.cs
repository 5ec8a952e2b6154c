/*
 * Draws a red wire sphere of radius _gizmoSize at this object's position whenever editor gizmos
 * are drawn.
 */
using UnityEngine;

public class TubeRendererPoint : MonoBehaviour
{
    [SerializeField]
    private float _gizmoSize = 0.1f;

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, _gizmoSize);
    }
}
