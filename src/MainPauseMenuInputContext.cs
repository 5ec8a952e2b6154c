/*
 * Main menu input context reused unchanged, with the same gestures and bindings.
 */
using Engine;
using Engine.Input;
using Engine.Input.Devices;

public class MainPauseMenuInputContext : MainMenuInputContext
{
	public MainPauseMenuInputContext(IInputProvider deviceProvider, Context.CriteriaPredicate criteria) : base(deviceProvider, criteria) { }
}
