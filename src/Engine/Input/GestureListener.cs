using System;

namespace Engine.Input
{
	/// <summary>
	/// Base of the gesture listeners: the GestureEngine updates it each frame while it has handlers,
	/// and the handlers hear each start and stop of the gesture.
	/// </summary>
	public abstract class GestureListener : IGestureListener, IInputSignal
	{
		private Action<InputGesture> m_handlers;
		private bool m_performing;

		public event Action<InputGesture> Handlers
		{
			add
			{
				if (m_handlers == null)
				{
					GestureEngine.Add(this);
				}
				m_handlers += value;
			}
			remove
			{
				m_handlers -= value;
				if (m_handlers == null)
				{
					GestureEngine.Remove(this);
				}
			}
		}

		public bool IsPerforming
		{
			get { return m_performing; }
		}

		bool IInputSignal.IsTriggering
		{
			get { return m_performing; }
		}

		/// <summary>
		/// Whether the gesture is performed in this frame, from the controls' last sample.
		/// </summary>
		protected abstract bool Evaluate();

		public void Update()
		{
			bool performing = Evaluate();
			if (performing != m_performing)
			{
				m_performing = performing;
				if (m_handlers != null)
				{
					m_handlers(new InputGesture(this));
				}
			}
		}
	}
}
