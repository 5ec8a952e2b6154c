/*
 * Maps keys of any type to buttons and supports defining, replacing and removing by key.
 * Enumerating the collection yields the buttons, and Keys enumerates the keys.
 */
using System.Collections.Generic;

namespace Engine.Input
{
	public class InputButtonCollection<T> : IEnumerable<IInputButton>
	{
		private Dictionary<T, IInputButton> m_buttonsByName = new Dictionary<T, IInputButton>();

		public InputButtonCollection()
		{
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		/// <summary>
		/// Reading an undefined key throws KeyNotFoundException, while writing defines a new key or
		/// replaces an existing one.
		/// </summary>
		public IInputButton this[T action]
		{
			get
			{
				IInputButton button;

				if (!m_buttonsByName.TryGetValue(action, out button))
				{
					throw new KeyNotFoundException(action + "not found");
				}

				return button;
			}
			set { Define(action, value); }
		}

		public bool Contains(T action)
		{
			return m_buttonsByName.ContainsKey(action);
		}
		

		/// <summary>
		/// Replaces an existing mapping instead of throwing, as Dictionary.Add would on a
		/// duplicate.
		/// </summary>
		public void Define(T action, IInputButton button)
		{
			if (m_buttonsByName.ContainsKey(action))
			{
				m_buttonsByName[action] = button;
			}
			else
			{
				m_buttonsByName.Add(action, button);
			}
		}

		/// <summary>
		/// Removing an undefined key does nothing.
		/// </summary>
		public void Undefine(T action)
		{
			m_buttonsByName.Remove(action);
		}

		public IEnumerator<IInputButton> GetEnumerator()
		{
			return m_buttonsByName.Values.GetEnumerator();
		}

		/// <summary>
		/// Returns a fresh enumerator on each read, not an enumerable.
		/// </summary>
		public IEnumerator<T> Keys
		{
			get { return m_buttonsByName.Keys.GetEnumerator(); }
		}
	}
}
