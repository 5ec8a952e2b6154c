/*
 * Component whose Update and OnMouseOver callbacks have empty bodies, so adding it has no effect.
 */
using UnityEngine;

public class MouseOverDetector : MonoBehaviour {

	void Update () {
	}

	void OnMouseOver() {
	}

}
