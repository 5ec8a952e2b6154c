/*
 * Input contexts give callers devices, named axes and gesture events, but only while the inherited
 * IsValid holds; otherwise the device properties return do-nothing dummy devices and axes read
 * zero. The generic subclass keeps one gesture handler per gesture value. Initialise rebuilds
 * bindings by asking the input provider for each device type and calling a virtual Define hook for
 * each device it finds. The hooks attach listeners through DefineGesture, and listener callbacks
 * pass through the handler to registered callbacks. Update refreshes each handler's performing
 * flag from its listeners, and InputContextDictionary stores at most one context per type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Engine.Input.Devices;
using Engine.Input.Devices.Controllers.SteamController;
using Engine.Input.Devices.Generic;
using Engine.Input.Devices.XBox360;
using UnityEngine;

namespace Engine.Input
{
	public abstract class InputContext<TGesture> : InputContext, IInputContext<TGesture>
	{
		/// <summary>
		/// Links one gesture value to the listeners that detect it and to the callbacks that want
		/// it. Listeners drive OnTrigger, which forwards each event to the callbacks.
		/// </summary>
		private class GestureHandler : IGestureTracker<TGesture>, IGestureDecleration
		{
			private bool m_performing;
			private readonly InputContext<TGesture> m_context;
			private readonly TGesture m_gesture;

			public GestureHandler(InputContext<TGesture> context, TGesture gesture)
			{
				m_context = context;
				m_gesture = gesture;
			}

			public GestureHandler(InputContext<TGesture> context, TGesture gesture,
				Action<InputGesture, TGesture> handler) : this(context, gesture)
			{
				AddHandler(handler);
			}

			public bool IsPerforming
			{
				get { return m_performing; }
			}

			public void AddTrigger(params IGestureListener[] triggers)
			{
				foreach (var trigger in triggers)
				{
					// Each listener is subscribed and also stored, so ClearBindings and
					// RemoveTrigger can later unsubscribe the same listener.
					trigger.Handlers += OnTrigger;
					m_triggers.Add(trigger);
				}
			}

			public void RemoveTrigger(IGestureListener trigger)
			{
				trigger.Handlers -= OnTrigger;
				m_triggers.Remove(trigger);
			}

			/// <summary>
			/// Records the performing flag even while the context is invalid, but notifies
			/// callbacks only when the context is valid.
			/// </summary>
			private void OnTrigger(InputGesture obj)
			{
				m_performing = obj.IsPerforming;

				if (m_context.IsValid)
				{
					Notify(obj, m_gesture);
				}
			}

			public void ClearBindings()
			{
				foreach (var trigger in m_triggers)
				{
					trigger.Handlers -= OnTrigger;
				}

				m_triggers.Clear();
			}

			private void Notify(InputGesture source, TGesture gesture)
			{
				// Preconditions are evaluated at notification time, so each call sees the current
				// game state. A null precondition always passes.
				foreach (HandlerInfo handler in m_handlers)
				{
					//If no precondition or preconditions met then notify handler
					if (handler.Precondition == null || handler.Precondition())
						handler.Handler(source, gesture);
				}
			}

			/// <summary>
			/// Pairs a callback with an optional precondition.
			/// </summary>
			private struct HandlerInfo
			{
				public readonly Action<InputGesture, TGesture> Handler;
				public readonly Func<bool> Precondition;

				public HandlerInfo(Action<InputGesture, TGesture> handler)
				{
					Precondition = null;
					Handler = handler;
				}

				public HandlerInfo(Action<InputGesture, TGesture> handler, Func<bool> precondition)
					: this(handler)
				{
					Precondition = precondition;
					Handler = handler;
				}
			}

			private List<HandlerInfo> m_handlers = new List<HandlerInfo>();
			private List<IGestureListener> m_triggers = new List<IGestureListener>();

			public void AddHandler(Action<InputGesture, TGesture> handler, Func<bool> preconditions)
			{
				m_handlers.Add(new HandlerInfo(handler, preconditions));
			}

			public void AddHandler(Action<InputGesture, TGesture> handler)
			{
				m_handlers.Add(new HandlerInfo(handler));
			}

			/// <summary>
			/// Removes every registration of that delegate, with or without a precondition.
			/// </summary>
			public void RemoveHandler(Action<InputGesture, TGesture> handler)
			{
				m_handlers.RemoveAll(info => info.Handler == handler);
			}

			/// <summary>
			/// Performing becomes true if any listener is performing, and the loop stops at the
			/// first one that is. With no listeners it is false. For example, listeners reporting
			/// false and then true leave it true.
			/// </summary>
			public void Update()
			{
				m_performing = false;
				foreach (var listener in m_triggers)
				{
					m_performing = listener.IsPerforming;
					if (m_performing)
						break;
				}
			}
		}

		/// <summary>
		/// Entries are created only by DeclareGesture or DefineGesture and are never removed.
		/// </summary>
		private Dictionary<TGesture, GestureHandler> m_gestureHandlers =
			new Dictionary<TGesture, GestureHandler>();

		protected InputContext()
		{
		}

		protected InputContext(CriteriaPredicate criteria) : base(criteria)
		{
		}

		protected InputContext(IInputProvider deviceProvider, CriteriaPredicate criteria)
			: base(criteria)
		{
			InputProvider = deviceProvider;
		}

		/// <summary>
		/// Keyboard gestures need both a keyboard and a mouse from the provider, and each other
		/// hook runs only if its device is found. InputProvider must be set first, or the first
		/// GetDevice call throws.
		/// </summary>
		public void UpdateBindings()
		{
			// Only detaches triggers. Gesture entries and their callbacks stay, so subscribers
			// keep receiving events after a rebind.
			ClearBindings();

			IKeyboard keyboard;
			IMouse mouse;

			if (InputProvider.GetDevice(out keyboard) &&
			    InputProvider.GetDevice(out mouse))
			{
				DefineKeyboardAndMouseGestures(keyboard, mouse);
			}

			IGenericConsoleGamepad genericGamepad;

			if (InputProvider.GetDevice(out genericGamepad))
			{
				DefineGenericGamepadBindings(genericGamepad);
			}

			IXbox360Gamepad xbox360Gamepad;

			if (InputProvider.GetDevice(out xbox360Gamepad))
			{
				DefineXbox360GamepadGestures(xbox360Gamepad);
			}

			ISteamController controllerV2;

			if (InputProvider.GetDevice(out controllerV2))
			{
				DefineSteamControllerGestures(controllerV2);
			}
		}

		public void ClearBindings()
		{
			foreach (KeyValuePair<TGesture, GestureHandler> trigger in m_gestureHandlers)
			{
				trigger.Value.ClearBindings();
			}
		}

		public bool IsPerformingAny(params TGesture[] gestures)
		{
			// True if any listed gesture is performing. An empty list gives false.
			return gestures.Any<TGesture>(IsPerforming);
		}

		public bool IsPerforming(TGesture gesture)
		{
			var gestureTrigger = Gesture(gesture);

			// Undeclared gestures and an invalid context both read as not performing.
			return gestureTrigger != null && IsValid && gestureTrigger.IsPerforming;
		}


		public override void Initialise()
		{
			base.Initialise();
			// Runs after the base Initialise, so the bindings are built last.
			UpdateBindings();
		}

		public override void Update()
		{
			base.Update();

			UpdateGestures();
		}

		public void ListenForGestures(Action<InputGesture, TGesture> handler, params TGesture[] gestures)
		{
			foreach (TGesture gesture in gestures)
			{
				ListenForGesture(gesture, handler);
			}
		}

		public void ListenForGesture(TGesture gesture, Action<InputGesture, TGesture> handler)
		{
			// A gesture that was never declared or defined is silently ignored, so a gesture must
			// exist before anyone listens for it.
			var gestureTrigger = Gesture(gesture);

			if (gestureTrigger != null)
			{
				gestureTrigger.AddHandler(handler);
			}
		}


		public void UnListenForGesture(TGesture gesture, Action<InputGesture, TGesture> handler)
		{
			var gestureTrigger = Gesture(gesture);

			if (gestureTrigger != null)
			{
				gestureTrigger.RemoveHandler(handler);
			}
		}

		public void ListenForGesture(TGesture gesture, Action<InputGesture, TGesture> handler, Func<bool> precondition)
		{
			var gestureTrigger = Gesture(gesture);

			if (gestureTrigger != null)
				gestureTrigger.AddHandler(handler, precondition);
		}

		/// <summary>
		/// Returns null for gestures that were never declared or defined.
		/// </summary>
		public IGestureTracker<TGesture> Gesture(TGesture gesture)
		{
			GestureHandler result = null;

			if (m_gestureHandlers.TryGetValue(gesture, out result))
				return result;

			return null;
		}

		/// <summary>
		/// Overrides attach gesture listeners here through DefineGesture. The default
		/// implementations do nothing.
		/// </summary>
		protected virtual void DefineKeyboardAndMouseGestures(IKeyboard keyboard, IMouse mouse)
		{
		}

		protected virtual void DefineXbox360GamepadGestures(IXbox360Gamepad xbox360Gamepad)
		{
		}

		protected virtual void DefineGenericGamepadBindings(IGenericConsoleGamepad gamepad)
		{
		}

		protected virtual void DefineSteamControllerGestures(ISteamController controller)
		{
		}

		
		private void UpdateGestures()
		{
			foreach (KeyValuePair<TGesture, GestureHandler> gesture in m_gestureHandlers)
			{
				gesture.Value.Update();
			}
		}

		/// <summary>
		/// Throws ArgumentException if the gesture already exists, unlike DefineGesture.
		/// </summary>
		protected IGestureDecleration DeclareGesture(TGesture gesture)
		{
			var handler = new GestureHandler(this, gesture);
			m_gestureHandlers.Add(gesture, handler);
			return handler;
		}

		/// <summary>
		/// Creates the handler on first use and otherwise adds listeners to the existing one, so
		/// several devices can feed one gesture.
		/// </summary>
		protected void DefineGesture(TGesture gesture, params IGestureListener[] triggers)
		{
			GestureHandler existing = null;

			if (!m_gestureHandlers.TryGetValue(gesture, out existing))
			{
				existing = new GestureHandler(this, gesture);
				m_gestureHandlers.Add(gesture, existing);
			}

			existing.AddTrigger(triggers);
		}
	}

	public abstract class InputContext : Context, IInputContext
	{
		private Dictionary<string, IInputAxis> m_virtualAxis =
			new Dictionary<string, IInputAxis>();

		protected InputContext()
		{
		}

		protected InputContext(CriteriaPredicate criteria) : base(criteria)
		{
		}

		protected InputContext(IInputProvider deviceProvider, CriteriaPredicate criteria)
			: base(criteria)
		{
			InputProvider = deviceProvider;
		}
		private static readonly EmptyInputAxis s_dummyInputAxis = new EmptyInputAxis();
		private DummyInputContext m_dummyContext = new DummyInputContext();

		/// <summary>
		/// Each device property returns the provider's device only when it is present and connected
		/// and the context is valid; otherwise it returns the matching device from a private
		/// DummyInputContext.
		/// </summary>
		public IKeyboard Keyboard
		{
			get
			{
				IKeyboard result = null;

				if (InputProvider.GetDevice(out result) && result.IsConnected && IsValid)
				{
					return result;
				}

				return m_dummyContext.Keyboard;
			}
		}

		public IGenericConsoleGamepad GenericGamepad
		{
			get
			{
				// Asks the provider for the concrete GenericGamepad type, not for the interface.
				GenericGamepad result = null;

				if (InputProvider.GetDevice(out result) && result.IsConnected && IsValid)
				{
					return result;
				}

				return m_dummyContext.GenericGamepad;
			}
		}

		public IXbox360Gamepad Xbox360Gamepad
		{
			get
			{
				IXbox360Gamepad result = null;

				if (InputProvider.GetDevice(out result) && result.IsConnected && IsValid)
				{
					return result;
				}

				return m_dummyContext.Xbox360Gamepad;
			}
		}

		public IMouse Mouse
		{
			get
			{
				IMouse result = null;

				if (InputProvider.GetDevice(out result) && result.IsConnected && IsValid)
				{
					return result;
				}

				return m_dummyContext.Mouse;
			}
		}

		public IInputProvider InputProvider { get; set; }

		/// <summary>
		/// Unknown names and an invalid context both yield the shared empty axis, which reads zero.
		/// </summary>
		public IInputAxis Axis(string axisName)
		{
			IInputAxis resultAxis = null;

			if (IsValid && m_virtualAxis.TryGetValue(axisName, out resultAxis))
			{
				return resultAxis;
			}

			return s_dummyInputAxis;
		}

		/// <summary>
		/// A repeated name replaces the earlier axis and logs a warning.
		/// </summary>
		protected void DefineAxis(string axisName, IInputAxis axis)
		{
			if (m_virtualAxis.ContainsKey(axisName))
			{
				m_virtualAxis[axisName] = axis;
				UnityEngine.Debug.LogWarning(string.Format("Duplicate axis named '{0}' defined.  Overwriting", axisName));
			}
			else
			{
				m_virtualAxis.Add(axisName, axis);
			}
		}

		public virtual void Initialise()
		{
		}

		/// <summary>
		/// These explicit implementations route interface callers to the inherited IsValid and
		/// Enabled members.
		/// </summary>
		bool IInputContext.IsValid
		{
			get { return IsValid; }
		}

		event Action IInputContext.Enabled
		{
			add { Enabled += value; }
			remove { Enabled -= value; }
		}
	}

	public class InputContextDictionary : IEnumerable<IInputContext>
	{
		/// <summary>
		/// Keyed by the static type argument, not the runtime type, so a context added with
		/// AddContext&lt;IInputContext&gt;(ctx) cannot be found with
		/// GetContext&lt;TestContext&gt;().
		/// </summary>
		private Dictionary<Type, IInputContext> m_contextsByType = new Dictionary<Type, IInputContext>();

		public InputContextDictionary()
		{
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public IEnumerator<IInputContext> GetEnumerator()
		{
			return m_contextsByType.Values.GetEnumerator();
		}

		public void AddContext<T>(T context) where T : IInputContext
		{
			if (m_contextsByType.ContainsKey(typeof (T)))
			{
				// Allows at most one context per type, and a second add throws.
				throw new System.ArgumentException("Duplicate context exists.");
			}

			m_contextsByType[typeof (T)] = context;
		}

		public void RemoveContext<T>() where T : IInputContext
		{
			m_contextsByType.Remove(typeof (T));
		}

		public T GetContext<T>() where T : IInputContext
		{
			IInputContext result = null;

			if (m_contextsByType.TryGetValue(typeof (T), out result))
			{
				return (T) result;
			}

			// Missing contexts return default, which is null for reference types.
			return default(T);
		}

		public bool Contains<T>() where T : IInputContext
		{
			return m_contextsByType.ContainsKey(typeof (T));
		}
	}
}
