/*
 * A two-dimensional axis whose X and Y always read zero and whose Sample does nothing. Each
 * instance keeps its own unchanging state object.
 */
using UnityEngine;

namespace Engine.Input
{
	public class EmptyInputAxis2D : IInputAxis2D
	{
		private Axis2DState m_emptyState = new Axis2DState();

		public EmptyInputAxis2D()
		{
		}

		private static AxisState s_dummyAxis = new AxisState();

		public float X
		{
			get { return 0f; }
		}

		public float Y
		{
			get { return 0f; }
		}

		public Vector2 Value
		{
			get { return Constants.Vector2.Zero; }
		}

		public Axis2DState GetState
		{
			get { return m_emptyState; }
		}

		public void Sample()
		{
		}
	}
}
