using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Has no behaviour yet.
/// </summary>
public class RawImageAnimator : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}
}
