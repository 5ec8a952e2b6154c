using UnityEngine;

namespace Engine.Input
{
	/// <summary>
	/// A two-dimensional control such as a stick, read as of its last sample.
	/// </summary>
	public interface IInputAxis2D : IInputMechanism
	{
		float X { get; }
		float Y { get; }
		Vector2 Value { get; }
		Axis2DState GetState { get; }
	}
}
