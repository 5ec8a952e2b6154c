/*
 * Wraps Unity's keyboard as a device. The constructor makes one button per distinct KeyCode value
 * and registers each one for sampling. Sample updates every key, then raises KeyPressed once for
 * each key that went down since the previous sample. The typed text and the any-key flag are read
 * straight from Unity's Input, not from the sampled keys.
 */
using System;
using System.Collections.Generic;
using Engine.Input.Devices.Mechanisms;
using UnityEngine;

namespace Engine.Input.Devices.Keyboard
{
	/// <summary>
	/// The keyboard: one key per KeyCode, read from Unity's Input.
	/// </summary>
	public class KeyboardInputDevice : InputDevice, IKeyboard
	{
		private class UnityKey : Button, IInputKey
		{
			private readonly KeyCode m_key;

			public UnityKey(KeyCode key)
			{
				m_key = key;
			}

			public override void Sample()
			{
				// Stores the previous state before reading the new one, so JustPressed and
				// JustReleased compare this sample with the last.
				base.Sample();
				CurrentState.IsPressed = UnityEngine.Input.GetKey(m_key);
			}
		}

		private readonly Dictionary<KeyCode, UnityKey> m_keys = new Dictionary<KeyCode, UnityKey>();

		public event Action<KeyCode> KeyPressed;

		public KeyboardInputDevice()
		{
			foreach (KeyCode code in Enum.GetValues(typeof(KeyCode)))
			{
				// Skips a KeyCode value that is already in the dictionary, since Dictionary.Add
				// throws on a duplicate key.
				if (!m_keys.ContainsKey(code))
				{
					m_keys.Add(code, new UnityKey(code));
					AddMechanisms(m_keys[code]);
				}
			}
		}

		public bool IsConnected
		{
			get { return true; }
		}

		public IInputKey Key(KeyCode keyCode)
		{
			// Holds every KeyCode value, so only a number outside the enum's values fails to be
			// found here.
			return m_keys[keyCode];
		}

		public IEnumerable<IInputKey> AllKeys()
		{
			foreach (var key in m_keys.Values)
			{
				yield return key;
			}
		}

		public string inputString
		{
			get { return UnityEngine.Input.inputString; }
		}

		public bool AnyKeyPressed
		{
			get { return UnityEngine.Input.anyKey; }
		}

		public override void Sample()
		{
			base.Sample();
			// The keys are scanned only when there are subscribers, and only after base.Sample has
			// updated each key's JustPressed.
			if (KeyPressed != null)
			{
				foreach (var pair in m_keys)
				{
					if (pair.Value.JustPressed)
					{
						KeyPressed(pair.Key);
					}
				}
			}
		}
	}
}
