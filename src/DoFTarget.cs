using UnityEngine;

/// <summary>
/// What the depth-of-field effect keeps in focus.
/// </summary>
public class DoFTarget : MonoBehaviour
{
    public Transform Target;
}
