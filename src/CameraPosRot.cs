using UnityEngine;

/// <summary>
/// A stored camera pose: position and rotation.
/// </summary>
[System.Serializable]
public class CameraPosRot
{
    public Vector3 pos;
    public Quaternion rot;

    public CameraPosRot(Vector3 position, Quaternion rotation)
    {
        pos = position;
        rot = rotation;
    }
}
