/*
 * An empty button that can also be used wherever a keyboard key is expected.
 */
namespace Engine.Input
{
	public class EmptyInputKey : EmptyInputButton, IInputKey
	{
		public EmptyInputKey()
		{
		}
	}
}
