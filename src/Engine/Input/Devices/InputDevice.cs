using System.Collections.Generic;

namespace Engine.Input.Devices
{
	/// <summary>
	/// Base of the devices: samples the buttons and axes the device registers, in their order.
	/// </summary>
	public class InputDevice
	{
		private readonly List<IInputMechanism> m_mechanisms = new List<IInputMechanism>();

		protected void AddMechanisms(params IInputMechanism[] mechanisms)
		{
			m_mechanisms.AddRange(mechanisms);
		}

		public virtual void Sample()
		{
			foreach (var mechanism in m_mechanisms)
			{
				mechanism.Sample();
			}
		}
	}
}
