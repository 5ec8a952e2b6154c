/*
 * Copies a POV's position, orientation and field of view onto a Unity camera, doing nothing while
 * either is null.
 */
using UnityEngine;
using Engine;

public class POVCameraApplier : MonoBehaviour {

    public Camera UnityCamera;

    public void Apply( POV pov ) {

        if(UnityCamera != null && pov != null) {

            UnityCamera.transform.position = pov.Position;
            UnityCamera.transform.rotation = pov.Orientation;
            UnityCamera.fieldOfView = pov.FOV;
        }
    }
}
