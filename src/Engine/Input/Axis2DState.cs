using UnityEngine;

namespace Engine.Input
{
	/// <summary>
	/// The value of a two-dimensional axis at its last sample; a field, so its components can be
	/// written one at a time.
	/// </summary>
	public struct Axis2DState
	{
		public Vector2 Value;
	}
}
