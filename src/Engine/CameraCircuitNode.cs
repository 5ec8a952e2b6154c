using System;
using System.Collections.Generic;
using UnityEngine;

namespace Engine {
    /// <summary>
    /// A place in a CameraCircuit: its Camera, and the transitions leading away from it, held by its
    /// child objects.
    /// </summary>
    public class CameraCircuitNode : MonoBehaviour {

        public CameraBase Camera;

        /// <summary>
        /// Adds the node's transitions that match to the list; true when there is any.
        /// </summary>
        public bool FindTransitions(Predicate<CameraCircuitTransition> match, ref List<CameraCircuitTransition> transitions) {

            foreach (CameraCircuitTransition transition in GetComponentsInChildren<CameraCircuitTransition>( true )) {

                if (match( transition )) {
                    transitions.Add( transition );
                }
            }

            return transitions.Count > 0;
        }
    }
}
