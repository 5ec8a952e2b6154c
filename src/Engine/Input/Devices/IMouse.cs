/*
 * A mouse device: movement, position, a wheel axis, the buttons named by Mouse.Buttons and a query
 * over any button.
 */
using System;
using UnityEngine;

namespace Engine.Input.Devices
{
	public interface IMouse : IDevice
	{
		Vector2 Movement { get; }
		Vector3 Position { get; }
		IInputAxis Wheel { get; }
		IInputButton Button(Mouse.Buttons button);
		bool AnyButton(Predicate<Mechanisms.Button> query);
	}
}
