using System.Collections.Generic;
using Engine.Input;

/// <summary>
/// Updates every listened-to gesture once a frame, after the devices are sampled.
/// </summary>
public static class GestureEngine
{
	private static readonly List<GestureListener> s_listeners = new List<GestureListener>();

	public static void Add(GestureListener listener)
	{
		s_listeners.Add(listener);
	}

	public static void Remove(GestureListener listener)
	{
		s_listeners.Remove(listener);
	}

	public static void Update()
	{
		// A copy, as a handler may rebind its context's gestures.
		foreach (var listener in s_listeners.ToArray())
		{
			listener.Update();
		}
	}
}
