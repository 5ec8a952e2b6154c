using UnityEngine;

public class SpinObject : MonoBehaviour
{
	public Vector3 Axis = Vector3.up;
	public float speed = 1.0f;

	float time = 0;

	// Update is called once per frame
	void Update ()
    {
		time += Time.deltaTime * speed;
		// speed is in turns per second: 1 gives 360 degrees each second.
		transform.localRotation = Quaternion.AngleAxis (360 * time, Axis);
	}
}
