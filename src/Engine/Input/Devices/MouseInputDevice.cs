/*
 * Exposes the Unity mouse as an input device: three button mechanisms poll Unity's mouse-button
 * state by index, a wheel axis reads the scroll axis, and a 2D axis reads pointer movement. The
 * constructor registers all five with the base device, and the IMouse members hand them back by
 * enum or predicate. All five are static, so every MouseInputDevice instance registers and reads
 * the same objects.
 */
using Engine.Input;
using Engine.Input.Devices.Mechanisms;
using Engine.Input.Devices.Mouse;
using System;
using UnityEngine;

namespace Engine.Input.Devices
{
  public class UnityMouseButton : Button
  {
    private int m_index;

    public UnityMouseButton(int index) : base()
    {
      m_index = index;
    }

    public override void Sample() {
      base.Sample();
      // The index follows Unity's mouse-button numbering: 0 left, 1 right, 2 middle.
      CurrentState.IsPressed = UnityEngine.Input.GetMouseButton(m_index);
    }
  }



  /// <summary>
  /// Represents an ordinary mouse input device.
  /// </summary>
  public class MouseInputDevice : InputDevice, IMouse
  {
    #region Mouse Mechanisms
    private static UnityMouseButton LeftButton = new UnityMouseButton(0);
    private static UnityMouseButton RightButton = new UnityMouseButton(1);
    private static UnityMouseButton MiddleButton = new UnityMouseButton(2);

    #endregion

    /// <summary>
    /// The constructor throws if this axis is missing from Unity's Input Manager; as a static
    /// initializer, that failure surfaces as a TypeInitializationException on first use of
    /// MouseInputDevice.
    /// </summary>
    static UnityInputAxis s_mouseWheelAxis = new UnityInputAxis("Mouse ScrollWheel");

    static MouseMoveAxis s_mouseMoveAxis = new MouseMoveAxis();



    /// <summary>
    /// Initializes a new instance of <see cref="Engine.Input.Devices.MouseInputDevice"/>.
    /// </summary>
    public MouseInputDevice()
    {
      // Initialize controller with mechanisms

      AddMechanisms(LeftButton);
      AddMechanisms(RightButton);
      AddMechanisms(MiddleButton);
      AddMechanisms(Wheel);
      AddMechanisms(s_mouseMoveAxis);
    }

    #region IController Implementation

    public bool IsConnected {
      get {
        return UnityEngine.Input.mousePresent;
      }
    }

    #endregion
   
    public IInputAxis Wheel {
      get {
        return s_mouseWheelAxis;
      }
    }

    #region IMouse Implementation

    public bool AnyButton(Predicate<Button> query)
    {
      // Short-circuits in left, right, middle order, so query is not called again after the first
      // true result.
      return query(LeftButton) || query(RightButton) || query(MiddleButton);
    }

    public IInputButton Button(Buttons button)
    {
      switch (button) {
        case Buttons.Left:
          return LeftButton;
        case Buttons.Right:
          return RightButton;
        case Buttons.Middle:
          return MiddleButton;
        default:
          // Any other Buttons value yields null, so callers must check before use.
          return null;
      }
    }

    public UnityEngine.Vector2 Movement {
      // Returns the delta stored by the move axis's last Sample, not a live read.
      get { return s_mouseMoveAxis.Value;  }
    }

    public UnityEngine.Vector3 Position {
      get { return UnityEngine.Input.mousePosition; }
    }

    #endregion

  }
}
