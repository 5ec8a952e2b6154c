/*
 * Maps keyboard and generic gamepad input to the main menu's gesture set. Each override calls the
 * base bindings first and then adds its own. Several physical inputs feed the same gesture, so
 * menus read directional, submit and back intent without caring which device produced it.
 */
using Engine;
using Engine.Input;
using Engine.Input.Gestures.Gamepad;
using UnityEngine;
using Engine.Input.Devices;
using Engine.Input.Devices.Generic;

public class MainMenuInputContext : InputContext<MainMenuInputContext.Gestures>
{
	/// <summary>
	/// DPad gestures come only from the gamepad, while the Select gestures come from the arrow
	/// keys, the d-pad and the left stick.
	/// </summary>
	public enum Gestures
	{
		SelectUp,
		SelectDown,
		SelectLeft,
		SelectRight,

		DPadDown,
		DPadUp,
		DPadLeft,
		DPadRight,

		Submit,
		Back,
	}

	/// <summary>
	/// Passes the device provider and criteria predicate straight to the base context.
	/// </summary>
	public MainMenuInputContext(IInputProvider deviceProvider, Context.CriteriaPredicate criteria) : base(deviceProvider, criteria) {}

	protected override void DefineKeyboardAndMouseGestures(IKeyboard keyboard, IMouse mouse)
	{
		base.DefineKeyboardAndMouseGestures(keyboard, mouse);
		DefineGesture(Gestures.SelectUp, new ButtonPressGestureListener(keyboard.Key(KeyCode.UpArrow)));
		DefineGesture(Gestures.SelectDown, new ButtonPressGestureListener(keyboard.Key(KeyCode.DownArrow)));
		DefineGesture(Gestures.SelectLeft, new ButtonPressGestureListener(keyboard.Key(KeyCode.LeftArrow)));
		DefineGesture(Gestures.SelectRight, new ButtonPressGestureListener(keyboard.Key(KeyCode.RightArrow)));
		// Return, keypad Enter and Space all count as Submit.
		DefineGesture(Gestures.Submit, new ButtonPressGestureListener(keyboard.Key(KeyCode.Return)));
		DefineGesture(Gestures.Submit, new ButtonPressGestureListener(keyboard.Key(KeyCode.KeypadEnter)));
		DefineGesture(Gestures.Submit, new ButtonPressGestureListener(keyboard.Key(KeyCode.Space)));
		// Escape counts as Back on the keyboard, matching the gamepad's second action button.
		DefineGesture(Gestures.Back, new ButtonPressGestureListener(keyboard.Key(KeyCode.Escape)));
	}

	protected override void DefineGenericGamepadBindings(IGenericConsoleGamepad gamepad)
	{
		base.DefineGenericGamepadBindings(gamepad);
		DefineGesture(Gestures.DPadUp, new ButtonPressGestureListener(gamepad.Button(Buttons.DPadUp)));
		DefineGesture(Gestures.DPadDown, new ButtonPressGestureListener(gamepad.Button(Buttons.DPadDown)));
		DefineGesture(Gestures.DPadLeft, new ButtonPressGestureListener(gamepad.Button(Buttons.DPadLeft)));
		DefineGesture(Gestures.DPadRight, new ButtonPressGestureListener(gamepad.Button(Buttons.DPadRight)));

		// The d-pad raises both its own DPad gesture and the matching Select gesture.
		DefineGesture(Gestures.SelectUp, new ButtonPressGestureListener(gamepad.Button(Buttons.DPadUp)));
		DefineGesture(Gestures.SelectDown, new ButtonPressGestureListener(gamepad.Button(Buttons.DPadDown)));
		DefineGesture(Gestures.SelectLeft, new ButtonPressGestureListener(gamepad.Button(Buttons.DPadLeft)));
		DefineGesture(Gestures.SelectRight, new ButtonPressGestureListener(gamepad.Button(Buttons.DPadRight)));

		// The stick only counts once it passes 0.8 in a direction, so small drifts near the centre
		// select nothing.
		DefineGesture(Gestures.SelectUp, new AxisGestureListener(gamepad.Axis1D(Axis1D.LeftStickV), axis => axis.Value > 0.8f, 0.2f));
		DefineGesture(Gestures.SelectDown, new AxisGestureListener(gamepad.Axis1D(Axis1D.LeftStickV), axis => axis.Value < -0.8f, 0.2f));
		DefineGesture(Gestures.SelectRight, new AxisGestureListener(gamepad.Axis1D(Axis1D.LeftStickH), axis => axis.Value > 0.8f, 0.2f));
		DefineGesture(Gestures.SelectLeft, new AxisGestureListener(gamepad.Axis1D(Axis1D.LeftStickH), axis => axis.Value < -0.8f, 0.2f));

		// Action1 confirms and Action2 goes back.
		DefineGesture(Gestures.Submit, new ButtonPressGestureListener(gamepad.Button(Buttons.Action1)));
		DefineGesture(Gestures.Back, new ButtonPressGestureListener(gamepad.Button(Buttons.Action2)));
	}
}
