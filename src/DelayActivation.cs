/*
 * Switches on each object in GOs one at a time: it waits _startingDelay seconds, then
 * _delayIncrements before each one, so the defaults give 0.6 s, 0.7 s and so on.
 */
using UnityEngine;
using System.Collections;

public class DelayActivation : MonoBehaviour {

	[SerializeField]
	private GameObject[] GOs;
	[SerializeField]
	private float _startingDelay = 0.5f;
	[SerializeField]
	private float _delayIncrements = 0.1f;

	private void Start() {
		StartCoroutine(DelayedStart());
	}

	private IEnumerator DelayedStart() {
		
		yield return new WaitForSeconds (_startingDelay);
		
		foreach (GameObject go in GOs) {
			
			yield return new WaitForSeconds (_delayIncrements);
			go.SetActive (true);
		}
	}
}
