using UnityEngine;

/// <summary>
/// Signal Dispatcher is charged with reacting to signals
/// </summary>
public class UISignalDispatcher : MonoBehaviour 
{
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
