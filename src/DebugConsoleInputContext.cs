using Engine;
using Engine.Input;

/// <summary>
/// Input context exposing only the Submit action for the debug console.
/// </summary>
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
}
