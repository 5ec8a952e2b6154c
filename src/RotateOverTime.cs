/*
 * Rotates by _rotation degrees every frame, so the turning speed follows the frame rate.
 */
using UnityEngine;

public class RotateOverTime : MonoBehaviour
{
	[SerializeField]
	private Vector3 _rotation;

	void Update()
	{
		transform.Rotate(_rotation);
	}
}
