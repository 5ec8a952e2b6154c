using UnityEngine;

/// <summary>
/// The gamepad's camera control settings: whether each stick axis is inverted.
/// </summary>
public class CameraControl : MonoBehaviour
{
    public bool flipX;

    public bool flipY;
}
