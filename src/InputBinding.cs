/*
 * A binding is a chord: it triggers only while every bound gesture triggers, and Bind appends more
 * gestures.
 */
using Engine.Input;

public class InputBinding : System.Collections.Generic.IEnumerable<InputGesture>
{
	private System.Collections.Generic.List<InputGesture> m_gestures = new System.Collections.Generic.List
		<InputGesture>();

	public InputBinding(params InputGesture[] gestures)
	{
		Bind(gestures);
	}

	System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}

	public System.Collections.Generic.IEnumerator<InputGesture> GetEnumerator()
	{
		return m_gestures.GetEnumerator();
	}

	public bool IsTriggering
	{
		get
		{
			// Stops at the first gesture that is not triggering. An empty binding counts as
			// triggering because the loop never runs.
			foreach (InputGesture gesture in m_gestures)
			{
				if (gesture.IsTriggering == false)
					return false;
			}

			return true;
		}
	}

	public void Bind(params InputGesture[] gestures)
	{
		m_gestures.AddRange(gestures);
	}
}
