/*
 * A keyboard device: a button per KeyCode, an event per newly pressed key, Unity's typed text and
 * any-key flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Engine.Input.Devices
{
	public interface IKeyboard : IDevice
	{
		event Action<KeyCode> KeyPressed;
		IInputKey Key(KeyCode keyCode);
		IEnumerable<IInputKey> AllKeys();
		string inputString { get; }
		bool AnyKeyPressed { get; }
	}
}
