/*
 * Treats a gesture as performing while every one of its signals triggers at once.
 */
using UnityEngine;

namespace Engine.Input
{
	public class InputGesture : InputOperation
	{
		public InputGesture( params IInputSignal[] signals )
			: base( signals )
		{
		}

		public bool IsTriggering {
			get {
				// With an empty signal array the loop never runs, so a gesture with no signals
				// reports true.
				foreach( IInputSignal signal in m_signals ) {
					if( !signal.IsTriggering ) {
						return false;
					}
				}
				return true;
			}
		}

        public override bool IsPerforming {
            get {
                return IsTriggering;
            }
        }
    }
}
