/*
 * Input context that adds no bindings; its base is keyed by the main menu's gesture enum, and its
 * nested enum holds only None.
 */
using Engine;
using Engine.Input;
using Engine.Input.Devices;

public class KeyCustomisationInputContext : InputContext<MainMenuInputContext.Gestures>
{
	public KeyCustomisationInputContext(IInputProvider deviceProvider, Context.CriteriaPredicate criteria) : base(deviceProvider, criteria)
	{
	}

	public enum Gestures
	{
		None
	}
}
