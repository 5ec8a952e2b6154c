/*
 * Input context for the debug console with a single action, Submit, bound for keyboard and mouse
 * to a press of the Return key.
 */
using Engine;
using Engine.Input;
using Engine.Input.Devices;
using UnityEngine;

public class DebugConsoleInputContext : InputContext<DebugConsoleInputContext.Actions>
{
	public enum Actions
	{
		Undefined = 0,
		Submit,
	}

	public DebugConsoleInputContext(InputDeviceProvider deviceProvider, CriteriaPredicate criteria)
		: base(deviceProvider, criteria)
	{ }

	protected override void DefineKeyboardAndMouseGestures(IKeyboard keyboard, IMouse mouse)
	{
		DefineGesture(Actions.Submit, new ButtonPressGestureListener(keyboard.Key(KeyCode.Return)));
	}
}
