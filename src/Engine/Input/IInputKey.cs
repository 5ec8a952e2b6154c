namespace Engine.Input
{
	/// <summary>
	/// A keyboard key.
	/// </summary>
	public interface IInputKey : IInputButton
	{
	}
}
