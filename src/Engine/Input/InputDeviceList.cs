/*
 * Bundles one or two devices with a predicate over them. InputDeviceQuery fixes the predicate at
 * construction and reruns it on each Execute, while InputDeviceList takes a new predicate on each
 * Query. The devices are captured once, so later calls read their current state but never switch
 * to another device.
 */
using Engine.Input.Devices;

namespace Engine.Input
{
	public class InputDeviceQuery<DeviceT1, DeviceT2>
		where DeviceT1 : IDevice
		where DeviceT2 : IDevice
	{
		private DeviceT1 m_device1;
		private DeviceT2 m_device2;
		private DevicePredicate m_query;

		public delegate bool DevicePredicate(DeviceT1 d1, DeviceT2 d2);

		public InputDeviceQuery(DeviceT1 device1, DeviceT2 device2, DevicePredicate predicate)
		{
			m_device1 = device1;
			m_device2 = device2;
			m_query = predicate;
		}

		/// <summary>
		/// Invoking a null predicate here throws NullReferenceException.
		/// </summary>
		public bool Execute()
		{
			return m_query(m_device1, m_device2);
		}
	}

	public class InputDeviceQuery<DeviceT1>
		where DeviceT1 : IDevice
	{
		private DeviceT1 m_device1;
		private DevicePredicate m_query;

		public delegate bool DevicePredicate(DeviceT1 d1);

		public InputDeviceQuery(DeviceT1 device1, DevicePredicate predicate)
		{
			m_device1 = device1;
			m_query = predicate;
		}

		public bool Execute()
		{
			return m_query(m_device1);
		}
	}

	public class InputDeviceList<DeviceT1, DeviceT2>
		where DeviceT1 : IDevice
		where DeviceT2 : IDevice
	{
		private DeviceT1 m_device1;
		private DeviceT2 m_device2;

		public delegate bool DevicePredicate(DeviceT1 d1, DeviceT2 d2);

		public InputDeviceList(DeviceT1 device1, DeviceT2 device2)
		{
			m_device1 = device1;
			m_device2 = device2;
		}

		/// <summary>
		/// The predicate is used once and is not stored.
		/// </summary>
		public bool Query(DevicePredicate predicate)
		{
			return predicate(m_device1, m_device2);
		}
	}
}
