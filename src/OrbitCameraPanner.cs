/*
 * Yaws the referenced OrbitCamera each frame by _panSpeed times deltaTime, keeping the pan rate
 * independent of frame rate.
 */
using UnityEngine;

public class OrbitCameraPanner : MonoBehaviour {

    [SerializeField] private OrbitCamera _camera;
    [SerializeField] private float _panSpeed = 1.0f;

    private void Update() {

        _camera.Yaw( _panSpeed * Time.deltaTime );
    }
}
