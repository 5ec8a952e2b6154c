/*
 * A base mechanism whose virtual Sample does nothing until a subclass overrides it.
 */
using UnityEngine;

namespace Engine.Input
{
	public class InputMechanism : IInputMechanism
	{
		public InputMechanism()
		{
		}

		public virtual void Sample()
		{
		}
	}
}
