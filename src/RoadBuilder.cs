/*
 * Holds only a MaxSegments setting.
 */
using UnityEngine;

public class RoadBuilder : MonoBehaviour
{
    public int MaxSegments;
}
