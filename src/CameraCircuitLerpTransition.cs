/*
 * Overrides Play only to call the base transition's Play.
 */
using UnityEngine;
using Engine;

public class CameraCircuitLerpTransition : CameraCircuitTransition {

    public override void Play() {

        base.Play();

    }
}
