/*
 * An action is triggered when any of its bindings triggers, and a binding triggers only when all
 * of its gestures do. For example, with bindings {Ctrl+S} and {F12}, either the chord or F12 alone
 * fires the action.
 */
namespace Engine.Input
{
	public class InputAction : IInputAction
	{
		/// <summary>
		/// Each gesture gets its own single-gesture binding, so any one of them triggers the
		/// action.
		/// </summary>
		public InputAction(params InputGesture[] gestures)
		{
			foreach (InputGesture gesture in gestures)
			{
				Bindings.AddBinding(new InputBinding(gesture));
			}
		}

		public InputAction()
		{
		}

		public InputAction(params InputBinding[] bindings)
		{
			foreach (InputBinding binding in bindings)
			{
				Bindings.AddBinding(binding);
			}
		}

		public bool IsTriggered
		{
			get
			{
				// Returns at the first triggering binding. With no bindings the result is false.
				foreach (InputBinding binding in Bindings)
				{
					if (binding.IsTriggering)
						return true;
				}
				return false;
			}
		}

		private readonly InputBindings m_bindings = new InputBindings();

		public InputBindings Bindings
		{
			get { return m_bindings; }
		}
	}
}

public class InputBindings : System.Collections.Generic.IEnumerable<InputBinding>
{
	private System.Collections.Generic.List<InputBinding> m_bindings =
		new System.Collections.Generic.List<InputBinding>();

	public InputBindings()
	{
	}

	System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}

	/// <summary>
	/// Appends in order. Duplicates are kept, and each one is checked.
	/// </summary>
	public void AddBinding(params InputBinding[] bindings)
	{
		m_bindings.AddRange(bindings);
	}

	public System.Collections.Generic.IEnumerator<InputBinding> GetEnumerator()
	{
		return m_bindings.GetEnumerator();
	}
}
