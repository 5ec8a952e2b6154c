/*
 * A component whose Start and Update bodies are empty, so attaching it does nothing.
 */
using UnityEngine;

public class SceneLoader : MonoBehaviour {
	void Start () {
	
	}
	
	void Update () {
	
	}


}
