using System;
using Engine.Input.Devices;
using Engine.Input.Devices.XBox360;

namespace Engine.Input
{
	/// <summary>
	/// A situation in which a user's devices are read; the devices read as idle while it is invalid.
	/// </summary>
	public interface IInputContext
	{
		bool IsValid { get; }
		event Action Enabled;
		void Initialise();
		void Update();
		IInputAxis Axis(string axisName);
		IKeyboard Keyboard { get; }
		IMouse Mouse { get; }
		IXbox360Gamepad Xbox360Gamepad { get; }
		IInputProvider InputProvider { get; set; }
	}

	/// <summary>
	/// An input context whose device bindings are named by gestures of type TGesture.
	/// </summary>
	public interface IInputContext<TGesture> : IInputContext
	{
		bool IsPerforming(TGesture gesture);
		void ListenForGesture(TGesture gesture, Action<InputGesture, TGesture> handler);
	}
}
