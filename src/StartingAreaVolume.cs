/*
 * Raises OnEntered or OnExited when a collider that BreadBody.Find resolves to a bread body enters
 * or leaves this trigger.
 */
using UnityEngine;
using System;


public class StartingAreaVolume : MonoBehaviour {
	public event Action OnEntered;
	public event Action OnExited;

	void OnTriggerEnter(Collider other) {
		BreadBody body = BreadBody.Find(other);
		if (body != null) {
			OnEntered.SafeInvoke();
		}
	}

	void OnTriggerExit(Collider other) {
		BreadBody body = BreadBody.Find(other);
		if (body != null) {
			OnExited.SafeInvoke();
		}
	}
}
