using UnityEngine;

public class AlignCameraRoll : MonoBehaviour 
{
	[SerializeField]
	private ThirdPersonCamera _camera;

	[SerializeField]
	private Transform _target;

	public float SmoothingRate = 1.0f;

	public Vector3 Axis = Vector3.forward;
	
	// Update is called once per frame
	void Update () 
	{
		// Roll follows the target's negated yaw, eased toward it at SmoothingRate per second
		// rather than snapped.
		_camera.angleZ = Mathf.LerpAngle(_camera.angleZ, -_target.transform.rotation.eulerAngles.y, Time.deltaTime * SmoothingRate);
	}
}
