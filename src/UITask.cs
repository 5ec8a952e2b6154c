using UnityEngine;

/// <summary>
/// Empty behaviour with no fields or logic yet.
/// </summary>
public class UITask : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
