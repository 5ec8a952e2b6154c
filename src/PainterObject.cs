/*
 * Holds a stamp texture and a stamp rate as public data.
 */
using Assets.Scripts.Core;
using UnityEngine;

public class PainterObject:MonoBehaviour
{
    public Texture2D stamp;
    public float stampRate;
}
