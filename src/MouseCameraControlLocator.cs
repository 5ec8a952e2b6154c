/*
 * Every frame points the referenced MouseCameraControl at the game's current orbit camera.
 */
using UnityEngine;

using ZenriVik;

public class MouseCameraControlLocator : MonoBehaviour {

    [SerializeField]
    private MouseCameraControl CameraControl;

    void Update()
    {
        CameraControl.Camera = LTGame.Instance.GameOrbitCamera;
    }
}
