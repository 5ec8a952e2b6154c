using UnityEngine;
using System.Collections;

public class CameraDistanceZone : MonoBehaviour
{
    private IntelligentCameraVertical m_thirdPersonCamera;
    private float m_distance;
    private float m_originalIdealDistance;

    public bool SetOnEntry = true;
    public bool ResetOnExit = true;
    public float SmoothingRate = 1.0f;
    public float IdealDistance = 10.0f;

    void OnTriggerEnter(Collider collider)
    {
        if (!SetOnEntry) {
            return;
        }

        IntelligentCameraVertical tpc = FindCamera(collider);
        if(tpc != null)
        {
            m_distance = tpc.wantedDistance;
            // The distance is remembered only on first entry, with 0 treated as unset. Exit
            // therefore restores the distance from before the zone first changed it.
            if(m_originalIdealDistance == 0.0f) {
                m_originalIdealDistance = m_distance;
            }
            m_thirdPersonCamera = tpc;
            ApproachDesiredDistance(IdealDistance);
        }
    }

    void OnTriggerExit(Collider collider)
    {
        if (!ResetOnExit) {
            return;
        }

        IntelligentCameraVertical tpc = FindCamera(collider);
        if (tpc != null)
        {
            // This blends the camera stored on entry. If SetOnEntry is off, none is stored and the
            // routine does nothing.
            ApproachDesiredDistance(m_originalIdealDistance);
        }
    }

    private IntelligentCameraVertical FindCamera(Collider collider)
    {
        // Only colliders on a rigidbody carrying a BreadBody count; anything else returns null and
        // is ignored.
        var bc = collider.attachedRigidbody != null ? collider.attachedRigidbody.GetComponent<BreadBody>() : null;
        if(bc != null){
            return bc.Controller.Camera.PlayCamera as IntelligentCameraVertical;
        }
        return null;
    }

    public void ApproachDesiredDistance(float distance)
    {
        // Any running approach is stopped first, so entry and exit blends never run together.
        StopCoroutine("ApproachDesiredDistanceRoutine");
        StartCoroutine("ApproachDesiredDistanceRoutine", distance);
    }

    private IEnumerator ApproachDesiredDistanceRoutine(float distance)
    {
        // Ends once within 0.01 of the target, or straight away if no camera has been stored.
        while(m_thirdPersonCamera != null && !Engine.Extensions.AlmostEquals(m_thirdPersonCamera.wantedDistance, distance, 0.01f))
        {
            m_thirdPersonCamera.wantedDistance = Mathf.Lerp(m_thirdPersonCamera.wantedDistance, distance, Time.deltaTime * SmoothingRate);
            yield return null;
        }
    }
}
