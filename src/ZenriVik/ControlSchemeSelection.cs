using System;

namespace ZenriVik
{
	/// <summary>
	/// A player's active control scheme; SchemeChanged is raised when it changes.
	/// </summary>
	[Serializable]
	public class ControlSchemeSelection
	{
		private ControlSchemes m_activeScheme = Preferences.ControlScheme;

		public event Action<ControlSchemes> SchemeChanged;

		public ControlSchemes ActiveScheme
		{
			get { return m_activeScheme; }
			set
			{
				if (m_activeScheme != value)
				{
					m_activeScheme = value;
					if (SchemeChanged != null)
					{
						SchemeChanged(value);
					}
				}
			}
		}
	}
}
