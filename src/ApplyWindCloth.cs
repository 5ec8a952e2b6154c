using UnityEngine;

public class ApplyWindCloth : MonoBehaviour {
	
	private WindZone globalWind;
	private Cloth cloth;
	
	// Use this for initialization
	private void Start ()
	{
		globalWind = FindObjectOfType<WindZone>();
		cloth = GetComponent<Cloth>();
	}

	// Update is called once per frame
	private void Update ()
	{
		// This is overwritten every frame, so any other external acceleration set on this cloth
		// does not persist.
		if (globalWind == null)
			return;
		cloth.externalAcceleration = globalWind.transform.forward * Time.deltaTime * globalWind.windMain;
	}
}
