/*
 * Null-object input context: every device it hands out reports itself connected but produces no
 * input, and the context always reports itself invalid. The keyboard, mouse and Xbox 360 pad are
 * private nested classes held in static fields, so all instances share them, while the generic
 * gamepad is a public per-instance field. InputContext falls back to these devices when a real one
 * is missing or disconnected, or when its own context is invalid.
 */
using System;
using Engine.Input.Devices;
using Engine.Input.Devices.Generic;
using Engine.Input.Devices.XBox360;
using UnityEngine;

namespace Engine.Input
{
	public class DummyInputContext : IInputContext
	{
		private class DummyKeyboard : IDevice, IKeyboard
		{
			/// <summary>
			/// One shared empty key answers for every key code, so key lookups never fail and never
			/// allocate.
			/// </summary>
			private static readonly EmptyInputKey s_emptyButton = new EmptyInputKey();

			public event Action<KeyCode> KeyPressed;

			/// <summary>
			/// Yields exactly one key, the shared empty key.
			/// </summary>
			public System.Collections.Generic.IEnumerable<IInputKey> AllKeys()
			{
				yield return s_emptyButton;
			}

			public IInputKey Key(KeyCode keyCode)
			{
				return s_emptyButton;
			}

			public string inputString
			{
				get { return string.Empty; }
			}

			public bool IsConnected
			{
				get { return true; }
			}

			public void Sample()
			{
			}

			public bool AnyKeyPressed
			{
				get { return false; }
			}
		}

		public IGenericConsoleGamepad GenericGamepad = new DummyGenericGamepad();

		private class DummyXBoxXbox360Gamepad : IXbox360Gamepad
		{
			/// <summary>
			/// Shared across all dummy pads, and every axis and button query returns one of these
			/// two.
			/// </summary>
			private static readonly EmptyInputAxis s_dummyAxis = new EmptyInputAxis();
			private static readonly EmptyInputButton s_dummyButton = new EmptyInputButton();

			public bool IsConnected
			{
				get { return true; }
			}

			public IInputButton Button(Engine.Input.Devices.XBox360.Button button)
			{
				return s_dummyButton;
			}

			public IInputAxis Axis(Engine.Input.Devices.XBox360.Axis button)
			{
				return s_dummyAxis;
			}

			public void Sample()
			{
			}
		}

		private class DummyMouse : IDevice, IMouse
		{
			private static readonly EmptyInputButton s_dummyButton = new EmptyInputButton();
			private static readonly EmptyInputAxis s_dummyAxis = new EmptyInputAxis();

			public Vector2 Movement
			{
				get { return (Vector2) Constants.Vector3.Zero; }
			}

			public bool IsConnected
			{
				get { return true; }
			}

			/// <summary>
			/// Always the world origin.
			/// </summary>
			public Vector3 Position
			{
				get { return Vector3.zero; }
			}

			public IInputAxis Wheel
			{
				get { return s_dummyAxis; }
			}

			public IInputButton Button(Engine.Input.Devices.Mouse.Buttons button)
			{
				return s_dummyButton;
			}

			public void Sample()
			{
			}

			/// <summary>
			/// Matches nothing, and the query predicate is never called.
			/// </summary>
			public bool AnyButton(Predicate<Engine.Input.Devices.Mechanisms.Button> query)
			{
				return false;
			}
		}

		public event Action Enabled;

		/// <summary>
		/// Static, so every dummy context returns the same device objects.
		/// </summary>
		private static readonly IMouse s_dummyMouse = new DummyMouse();
		private static readonly DummyXBoxXbox360Gamepad s_dummyXBox360Gamepad =
			new DummyXBoxXbox360Gamepad();

		private static readonly DummyKeyboard s_dummyKeyboard = new DummyKeyboard();

		public void Initialise()
		{
		}

		public void Update()
		{
		}

		/// <summary>
		/// Always false, whatever the state.
		/// </summary>
		public bool IsValid
		{
			get { return false; }
		}

		public IInputAxis Axis(string axisName)
		{
			return null;
		}

		public IKeyboard Keyboard
		{
			get { return s_dummyKeyboard; }
		}

		public IXbox360Gamepad Xbox360Gamepad
		{
			get { return s_dummyXBox360Gamepad; }
		}

		public IMouse Mouse
		{
			get { return s_dummyMouse; }
		}

		/// <summary>
		/// Reads as null and discards any assigned provider.
		/// </summary>
		public IInputProvider InputProvider
		{
			get { return null; }
			set { }
		}
	}
}
