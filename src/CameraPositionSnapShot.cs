using UnityEngine;
using System.Collections.Generic;

public class CameraPositionSnapShot : MonoBehaviour 
{
    #region Methods
    /// <summary>
    /// Snapshots are appended, so each index matches the order in which it was stored.
    /// </summary>
    public void StoreCameraPosition()
    {
        CameraPosRot snapshot = new CameraPosRot(_cam.position, _cam.rotation);
        _cameraPositions.Add(snapshot);
    }

    /// <summary>
    /// positionIndex must fall within the stored list.
    /// </summary>
    public void SetCameraPosition(int positionIndex)
    {
        _cam.position = _cameraPositions[positionIndex].pos;
        _cam.rotation = _cameraPositions[positionIndex].rot;
    }
    #endregion

    #region Public Fields
    [ExposedMethod("SetCameraPosition")]
    public string setCameraPosition = "Set camera position";
    [ExposedMethod("StoreCameraPosition")]
    public string storeCameraPosition = "Store camera position";
    #endregion

    #region Private Fields
    [SerializeField]
    private List<CameraPosRot> _cameraPositions = new List<CameraPosRot>();

    [SerializeField]
    private Transform _cam;
    #endregion
}
