using UnityEngine;

/// <summary>
/// Carries only a grip value and has no behaviour of its own.
/// </summary>
public class SlippySurface : MonoBehaviour {
	
	//This value indicates how much friction the spefified surface has.
	public float gripDecayMultiplier;
}
