using UnityEngine;

/// <summary>
/// Marks a collider that hurts the bread while a section touches it.
/// </summary>
public class Hurter : MonoBehaviour
{
}
