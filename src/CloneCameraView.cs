/*
 * Copies Source's position, rotation, field of view and projection onto Target in LateUpdate,
 * after Update moves are applied; does nothing while either is unassigned.
 */
using UnityEngine;

public class CloneCameraView : MonoBehaviour {

    public Camera Source;
    public Camera Target;

    private void LateUpdate() {

        if(Source != null && Target != null) {

            Target.transform.position = Source.transform.position;
            Target.transform.rotation = Source.transform.rotation;

            Target.fieldOfView = Source.fieldOfView;

            Target.orthographic = Source.orthographic;
            Target.orthographicSize = Source.orthographicSize;
        }
    }
}
