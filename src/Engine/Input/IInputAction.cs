/*
 * A bound action: whether it is triggered now, and the bindings that trigger it.
 */
namespace Engine.Input
{
	public interface IInputAction
	{
		bool IsTriggered { get; }
		InputBindings Bindings { get; }
	}
}
