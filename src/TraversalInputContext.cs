/*
 * Maps the traversal gestures onto input devices. The constructor declares all eight gestures.
 * Each Define override first calls its base version, then adds traversal mappings for its device
 * type. The keyboard uses the TraversalKeyBindings passed in: double-press grabs plus two movement
 * axes. The Steam controller gets fixed button mappings for all eight gestures.
 */
using Engine.Input;
using Engine.Input.Devices.Controllers.SteamController;
using Engine.Input.Devices.Generic;
using UnityEngine;
using Engine.Input.Devices.XBox360;
using Buttons = Engine.Input.Devices.Controllers.SteamController.Buttons;

public class TraversalInputContext : InputContext<TraversalInputContext.Gestures>
{
    /// <summary>
    /// This is read only inside DefineKeyboardAndMouseGestures, so key codes are looked up when
    /// those definitions are built.
    /// </summary>
    private TraversalKeyBindings m_keyboardBindings;
    /// <summary>
    /// These are the same names, in the same order, as the first eight
    /// TraversalKeyBindings.Actions. The two enums are separate types, and the code below matches
    /// them by name.
    /// </summary>
    public enum Gestures
    {
        GrabTL,
        GrabTR,
        GrabBL,
        GrabBR,
        PivotTL,
        PivotTR,
        PivotBL,
        PivotBR
    }

    public TraversalInputContext(Engine.Context.CriteriaPredicate criteria, TraversalKeyBindings bindings) : base(criteria)
    {
        m_keyboardBindings = bindings;
        // Every gesture is declared here, before any device override defines a mapping for it.
        DeclareGesture(Gestures.GrabBL);
        DeclareGesture(Gestures.GrabBR);
        DeclareGesture(Gestures.GrabTL);
        DeclareGesture(Gestures.GrabTR);
        DeclareGesture(Gestures.PivotBL);
        DeclareGesture(Gestures.PivotBR);
        DeclareGesture(Gestures.PivotTL);
        DeclareGesture(Gestures.PivotTR);
    }

    /// <summary>
    /// Chains to the other constructor, so the gestures are declared before the provider is
    /// assigned.
    /// </summary>
    public TraversalInputContext(IInputProvider provider, Engine.Context.CriteriaPredicate criteria, TraversalKeyBindings bindings) : this(criteria, bindings)
    {
        InputProvider = provider;
    }

    public TraversalKeyBindings KeyboardBindings
    {
        get { return m_keyboardBindings; }
    }

    protected override void DefineKeyboardAndMouseGestures(Engine.Input.Devices.IKeyboard keyboard, Engine.Input.Devices.IMouse mouse)
    {
        base.DefineKeyboardAndMouseGestures(keyboard, mouse);

        // Each keyboard grab uses a double-press listener on its bound key, given 0.3. No pivot
        // gesture gets a keyboard mapping here.
        DefineGesture(Gestures.GrabBL, new ButtonDoublePressGestureListener(keyboard.Key(m_keyboardBindings.GetBinding(TraversalKeyBindings.Actions.GrabBL)), 0.3f));
        DefineGesture(Gestures.GrabBR, new ButtonDoublePressGestureListener(keyboard.Key(m_keyboardBindings.GetBinding(TraversalKeyBindings.Actions.GrabBR)), 0.3f));
        DefineGesture(Gestures.GrabTL, new ButtonDoublePressGestureListener(keyboard.Key(m_keyboardBindings.GetBinding(TraversalKeyBindings.Actions.GrabTL)), 0.3f));
        DefineGesture(Gestures.GrabTR, new ButtonDoublePressGestureListener(keyboard.Key(m_keyboardBindings.GetBinding(TraversalKeyBindings.Actions.GrabTR)), 0.3f));
        
        // Axes are named by strings, so code reading them must use "vertical" and "horizontal"
        // exactly. Backward is passed before Forward, and Left before Right.
        DefineAxis("vertical", new ButtonAxis(
                keyboard.Key(m_keyboardBindings.GetBinding(TraversalKeyBindings.Actions.MoveBackward)),
                keyboard.Key(m_keyboardBindings.GetBinding(TraversalKeyBindings.Actions.MoveForward)), false));
        DefineAxis("horizontal", new ButtonAxis(
                keyboard.Key(m_keyboardBindings.GetBinding(TraversalKeyBindings.Actions.MoveLeft)),
                keyboard.Key(m_keyboardBindings.GetBinding(TraversalKeyBindings.Actions.MoveRight)), false));
    }

    /// <summary>
    /// Adds no traversal gestures for the Xbox 360 pad beyond the base definitions.
    /// </summary>
    protected override void DefineXbox360GamepadGestures(IXbox360Gamepad xbox360Gamepad)
    {
        base.DefineXbox360GamepadGestures(xbox360Gamepad);
    }

    protected override void DefineSteamControllerGestures(ISteamController controller)
    {
        base.DefineSteamControllerGestures(controller);
        Debug.Log("Laoding steam controller bindings.");
        // Face buttons 0–3 map to the four grabs; bumpers and triggers map to the four pivots.
        // Every held listener is given 0.
        DefineGesture(Gestures.GrabBL, new ButtonHeldGestureListener(controller.Button(Buttons.Button0), 0));
        DefineGesture(Gestures.GrabBR, new ButtonHeldGestureListener(controller.Button(Buttons.Button1), 0));
        DefineGesture(Gestures.GrabTL, new ButtonHeldGestureListener(controller.Button(Buttons.Button2), 0));
        DefineGesture(Gestures.GrabTR, new ButtonHeldGestureListener(controller.Button(Buttons.Button3), 0));
        DefineGesture(Gestures.PivotBL, new ButtonHeldGestureListener(controller.Button(Buttons.LeftBumper), 0));
        DefineGesture(Gestures.PivotBR, new ButtonHeldGestureListener(controller.Button(Buttons.RightBumper), 0));
        DefineGesture(Gestures.PivotTL, new ButtonHeldGestureListener(controller.Button(Buttons.LeftTrigger), 0));
        DefineGesture(Gestures.PivotTR, new ButtonHeldGestureListener(controller.Button(Buttons.RightTrigger), 0));
    }

    /// <summary>
    /// Adds nothing for generic gamepads beyond the base definitions.
    /// </summary>
    protected override void DefineGenericGamepadBindings(IGenericConsoleGamepad gamepad)
    {
        base.DefineGenericGamepadBindings(gamepad);
    }
}
