/*
 * Maps keyboard and generic gamepad input to the pause menu's own gesture set, which has the same
 * members as the main menu's. It differs in two bindings. No keyboard key raises Back, and the
 * d-pad raises only the DPad gestures, leaving Select to the arrow keys and the left stick.
 */
using Engine;
using Engine.Input;
using Engine.Input.Devices;
using Engine.Input.Devices.Generic;
using Engine.Input.Gestures.Gamepad;
using UnityEngine;

public class PauseMenuInputContext : InputContext<PauseMenuInputContext.Gestures>
{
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

	public PauseMenuInputContext(IInputProvider deviceProvider, Context.CriteriaPredicate criteria) : base(deviceProvider, criteria) {}

	protected override void DefineKeyboardAndMouseGestures(IKeyboard keyboard, IMouse mouse)
	{
		base.DefineKeyboardAndMouseGestures(keyboard, mouse);
		DefineGesture(Gestures.SelectUp, new ButtonPressGestureListener(keyboard.Key(KeyCode.UpArrow)));
		DefineGesture(Gestures.SelectDown, new ButtonPressGestureListener(keyboard.Key(KeyCode.DownArrow)));
		DefineGesture(Gestures.SelectLeft, new ButtonPressGestureListener(keyboard.Key(KeyCode.LeftArrow)));
		DefineGesture(Gestures.SelectRight, new ButtonPressGestureListener(keyboard.Key(KeyCode.RightArrow)));
		// Return, keypad Enter and Space all raise Submit.
		DefineGesture(Gestures.Submit, new ButtonPressGestureListener(keyboard.Key(KeyCode.Return)));
		DefineGesture(Gestures.Submit, new ButtonPressGestureListener(keyboard.Key(KeyCode.KeypadEnter)));
		// No key is bound to Back here, so on keyboard this context never raises Back.
		DefineGesture(Gestures.Submit, new ButtonPressGestureListener(keyboard.Key(KeyCode.Space)));
	}

	protected override void DefineGenericGamepadBindings(IGenericConsoleGamepad gamepad)
	{
		base.DefineGenericGamepadBindings(gamepad);

		// Unlike the main menu, these d-pad presses do not also raise the Select gestures.
		DefineGesture(Gestures.DPadUp, new ButtonPressGestureListener(gamepad.Button(Buttons.DPadUp)));
		DefineGesture(Gestures.DPadDown, new ButtonPressGestureListener(gamepad.Button(Buttons.DPadDown)));
		DefineGesture(Gestures.DPadLeft, new ButtonPressGestureListener(gamepad.Button(Buttons.DPadLeft)));
		DefineGesture(Gestures.DPadRight, new ButtonPressGestureListener(gamepad.Button(Buttons.DPadRight)));

		// The stick must pass 0.8 in a direction before a Select gesture fires.
		DefineGesture(Gestures.SelectUp, new AxisGestureListener(gamepad.Axis1D(Axis1D.LeftStickV), axis => axis.Value > 0.8f, 0.2f));
		DefineGesture(Gestures.SelectDown, new AxisGestureListener(gamepad.Axis1D(Axis1D.LeftStickV), axis => axis.Value < -0.8f, 0.2f));
		DefineGesture(Gestures.SelectRight, new AxisGestureListener(gamepad.Axis1D(Axis1D.LeftStickH), axis => axis.Value > 0.8f, 0.2f));
		DefineGesture(Gestures.SelectLeft, new AxisGestureListener(gamepad.Axis1D(Axis1D.LeftStickH), axis => axis.Value < -0.8f, 0.2f));

		// Action1 submits and Action2 raises Back, the only Back binding in this context.
		DefineGesture(Gestures.Submit, new ButtonPressGestureListener(gamepad.Button(Buttons.Action1)));
		DefineGesture(Gestures.Back, new ButtonPressGestureListener(gamepad.Button(Buttons.Action2)));
	}
}
