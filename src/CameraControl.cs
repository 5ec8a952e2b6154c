using UnityEngine;

/// <summary>
/// The gamepad's camera control settings: whether the stick's horizontal and vertical axes are
/// inverted.
/// </summary>
public class CameraControl : MonoBehaviour
{
    public bool flipX;
    public bool flipY;
}
