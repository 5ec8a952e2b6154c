/*
 * Breaks a glass pane when a body on layer 9 hits it with enough momentum. It hides the intact
 * mesh and collider and destroys it, enables broken pieces placed in advance, plays a sound and
 * spawns smash effects.
 */
using UnityEngine;
using Assets.Scripts.Core;

public class SmashableGlass : MonoBehaviour {

	private const int MASMashableLayer = 9;

	private bool glassBroken;
	
	[SerializeField]
	GameObject[] _brokenGO;
	[SerializeField]
	private GameObject[] _smashEffect;
	[SerializeField]
	private float _breakFreshold = 100;
	
	private Transform t;
	
	// Use this for initialization
	void Start () {
		t = gameObject.transform;
		
		// The broken pieces start hidden and stay hidden until BreakGlass turns them on.
		if (_brokenGO.Length > 0) {
			
			foreach (GameObject go in _brokenGO) {
				go.SetActive(false);
			}
		}
	}
	
	void OnCollisionEnter(Collision other)
	{
		Rigidbody rb = other.rigidbody;
		// Zero-gravity mode cuts the threshold to a tenth, so with the default 100 any momentum
		// above 10 breaks the pane.
		float breakThreshold = ZenriVik.LTGame.Instance.CurrentMode == LTGameMode.ZeroGravity ? _breakFreshold / 10f : _breakFreshold;
		
		if(rb.gameObject.layer == MASMashableLayer)
		{		

			// Impact is relative speed times the hitter's mass. For example, 2 kg at 6 m/s gives
			// 12, which breaks the pane only in zero gravity at the default threshold. glassBroken
			// stops a second break.
			if(other.relativeVelocity.magnitude * rb.mass > breakThreshold && !glassBroken)
			{
				Debug.Log("// " + t.gameObject + " Impact force: " + other.relativeVelocity.magnitude * rb.mass);
				glassBroken = true;
				
				BreakGlass();
			}
		}
		
	}
		
	void BreakGlass() {
		GetComponent<MeshRenderer> ().enabled = false;
		GetComponent<MeshCollider> ().enabled = false;
		// Destroy is deferred to the end of the frame, so the sound, pieces and effects below can
		// still read this transform.
		Destroy(gameObject);
		
		GameServices.Get<IAudioService>().Play3DSoundAtPosition("CarWindowSmash", transform.position);
		
		foreach (GameObject go in _brokenGO) {
			go.SetActive(true);
		}
		
		if (_smashEffect.Length > 0) {
			foreach (GameObject smash in _smashEffect) {
				Instantiate(smash, t.position, Quaternion.identity);
			}
		}
		
	}
	
}
