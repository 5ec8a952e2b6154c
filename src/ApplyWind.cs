using UnityEngine;

public class ApplyWind : MonoBehaviour {
	
	private WindZone globalWind;
	private Rigidbody[] rbs;
	
	private void Start() {
		globalWind = FindObjectOfType<WindZone>();
		rbs = GetComponentsInChildren<Rigidbody>();
	}
	
	private void Update() {
		
		if(rbs.Length > 0) {
			foreach(Rigidbody r in rbs) {
				// Sleeping bodies are skipped, so wind does not wake a resting body; with no
				// WindZone in the scene nothing is pushed.
				if(!r.IsSleeping() && globalWind) {
					r.AddForce(globalWind.transform.forward * Time.deltaTime * globalWind.windMain);
				}
			}
		}
	}
}
