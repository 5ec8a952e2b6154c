/*
 * While enabled, listens for the bread-became-inedible signal and restores that bread: it clears
 * each section's hurter, sets edibility back to 100 percent and teleports it to RespawnPoint.
 */
using UnityEngine;

using ZenriVik;
using ZenriVik.Server;

public class RespawnVolume : MonoBehaviour {
	public Transform RespawnPoint;

	void OnEnable() {
		LTGame.ListenForSignal<BreadBecameInedibleSignal>(OnBreadEdibilityDepleted);
	}

	void OnDisable() {
		LTGame.UnListenForSignal<BreadBecameInedibleSignal>(OnBreadEdibilityDepleted);
	}

	void OnBreadEdibilityDepleted(BreadBecameInedibleSignal breadBecameInedibleSignal) {
		// Reset edibility and detachment
		breadBecameInedibleSignal.Bread.sections.ForEach(section => { section.hurter = null; });
		breadBecameInedibleSignal.Bread.health.edibility.Percent = 100;
		breadBecameInedibleSignal.Bread.TeleportTo(RespawnPoint);
	}
}
