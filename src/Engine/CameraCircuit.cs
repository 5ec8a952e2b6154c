/*
 * Drives a graph of camera nodes. It finds the active node's outgoing transitions by target node
 * name or transition name, then blends the CameraBlender first to the transition's own camera and,
 * when the transition reports completion, to the target node's camera. A transition placed in
 * NextTransition runs on the next Update. A token per run ensures that only the most recently
 * started run updates ActiveNode and fires the caller's callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Engine {
    public class CameraCircuit : CameraBase {
        public CameraBlender CameraBlender;
        public CameraCircuitTransition NextTransition;
        public CameraCircuitNode ActiveNode;

        public bool BlockInterruptions;

        private CameraCircuitTransition m_pendingTransition;
        private object m_transitionToken;

        private void Start() {

            if(ActiveNode != null && ActiveNode.Camera != null ) {

                // Uses the same fixed 1.0 blend factor as GoTo instead of a timed blend.
                CameraBlender.Transition(ActiveNode.Camera, new StaticBlendFactor( 1.0f ) );
            }
        }

        private void Update() {

            // Consumed once: clearing it after running keeps the same transition from restarting
            // every frame.
            if( NextTransition != null ) {

                ExecuteTransition( NextTransition );
                NextTransition = null;
            }
        }

        public bool IsTransitioning {
            get { return m_pendingTransition != null; }
        }

        /// <summary>
        /// Switches straight to the target node's camera with a fixed 1.0 blend factor, skipping
        /// the transition's own camera and any Completed callback; nothing happens if no transition
        /// leads to a node named povName.
        /// </summary>
        public void GoTo(string povName) {

            List<CameraCircuitTransition> transitions = new List<CameraCircuitTransition>();

            if(ActiveNode.FindTransitions(transition => transition.TargetNode.name == povName, ref transitions)) {

                CameraCircuitTransition nextTransition = transitions[0];

                CameraBlender.Transition(nextTransition.TargetNode.Camera, new StaticBlendFactor( 1.0f ) );

                ActiveNode = nextTransition.TargetNode;
            }
        }

        public bool TransitionTo(string povName, Action<CameraCircuitTransition> onCompleteAction) {

            // Unlike AttemptTransition, this refuses whenever BlockInterruptions is set, even when
            // no transition is running.
            if (BlockInterruptions)
                return false;

            List<CameraCircuitTransition> transitions = new List<CameraCircuitTransition>();

            if(ActiveNode.FindTransitions(transition => transition.TargetNode.name == povName, ref transitions)) {

                // When several transitions match, the first one FindTransitions returned is used.
                CameraCircuitTransition nextTransition = transitions[0];

                ExecuteTransition(nextTransition, onCompleteAction);

                return true;
            }

            return false;
        }

        // mechanism annoyingly does not support actions with optional parameters
        public bool TransitionTo(string povName) {

            return TransitionTo(povName, null);
        }

        public bool AttemptTransition(string transitionName) {

            // Refuses only while a transition is pending and interruptions are blocked; otherwise
            // the new run replaces the pending one.
            if (IsTransitioning && BlockInterruptions)
                return false;

            List<CameraCircuitTransition> transitions = new List<CameraCircuitTransition>();

            if(ActiveNode.FindTransitions(transition => transition.name == transitionName, ref transitions)) {

                CameraCircuitTransition nextTransition = transitions[0];

                ExecuteTransition(nextTransition, null);

                return true;
            }

            return false;
        }

        public bool AttemptTransition(string transitionName, Action<CameraCircuitTransition> onCompleteAction) {

            if (IsTransitioning && BlockInterruptions)
                return false;

            List<CameraCircuitTransition> transitions = new List<CameraCircuitTransition>();

            if(ActiveNode.FindTransitions(transition => transition.name == transitionName, ref transitions)) {

                CameraCircuitTransition nextTransition = transitions[0];

                ExecuteTransition(nextTransition, onCompleteAction);

                return true;
            }

            return false;
        }

        // mechanism annoyingly does not support actions with optional parameters
        private void ExecuteTransition( CameraCircuitTransition transition) {

            ExecuteTransition( transition, null );
        }

        private void ExecuteTransition( CameraCircuitTransition transition, Action<CameraCircuitTransition> onCompleteAction ) {

            CameraCircuitTransition actualTransition = transition;
            // Each run gets a fresh token; a later run overwrites m_transitionToken, so the
            // earlier run's handler sees the mismatch.
            object token = new object();
            m_transitionToken = token;

            // The interrupted run's handler will return early, so its camera object is switched
            // off here instead.
            if(m_pendingTransition != null)
                m_pendingTransition.Camera.gameObject.SetActive( false );

            Action<CameraCircuitTransition> onCompleted = null;
            onCompleted = ( transitionedCamera ) => {

                // Unsubscribing first means the handler runs at most once, even when its
                // completion is stale.
                actualTransition.Completed -= onCompleted;
                // E.g. run A starts, then run B starts before A finishes: the token becomes B's,
                // so when A completes its handler returns here without touching ActiveNode.
                if (token != m_transitionToken)
                    return;
                m_transitionToken = null;

                // After the transition finishes, blend from its camera to the target node's camera
                // over BlendIn.
                CameraBlender.Transition( transition.TargetNode.Camera, new TimedBlendFactor( transition.BlendIn ));
                ActiveNode = transition.TargetNode;

                transitionedCamera.gameObject.SetActive( false );
                m_pendingTransition = null;

                if (onCompleteAction != null)
                    onCompleteAction.Invoke( transition );
            };
            actualTransition.Completed += onCompleted;

            actualTransition.gameObject.SetActive( true );
            actualTransition.Play();

            // Blend toward the transition's own camera over BlendOut while it plays; setting
            // m_pendingTransition afterwards makes IsTransitioning true.
            CameraBlender.Transition( transition.Camera, new TimedBlendFactor( transition.BlendOut ));

            m_pendingTransition = transition;
        }

        protected override POV CalculatePOV() {

            return CameraBlender.POV;
        }
    }
}
