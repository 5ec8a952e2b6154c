/*
 * An empty behaviour whose Start and Update do nothing.
 */
using UnityEngine;

public class MouseCameraControlSchemeA : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
