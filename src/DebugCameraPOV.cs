/*
 * Logs the assigned camera's object name and POV every frame; Start does nothing.
 */
using UnityEngine;

using Engine;

public class DebugCameraPOV : MonoBehaviour
{
    [SerializeField]
    private CameraBase _camera;

    void Start()
    {

    }

    void Update()
    {
        Debug.Log(_camera.gameObject.name + " - " + _camera.POV);
    }
}
