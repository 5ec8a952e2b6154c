using UnityEngine;

/// <summary>
/// Behaviour for reporting a signal
/// </summary>
public class UISignalReporter : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
