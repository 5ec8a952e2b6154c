/*
 * Exposes mouse movement as a 2D axis whose value changes only when Sample copies Unity's "Mouse
 * X" and "Mouse Y" axes into the stored state.
 */
using UnityEngine;
using Engine.Input;

namespace Engine.Input
{
class MouseMoveAxis : IInputAxis2D
{
  Axis2DState m_currentState;

  public MouseMoveAxis() { }

  public Vector2 Value {
    get {
      return m_currentState.Value;
    }
  }

  public void Sample() {
    m_currentState.Value.x = UnityEngine.Input.GetAxis("Mouse X");
    m_currentState.Value.y = UnityEngine.Input.GetAxis("Mouse Y");
  }

  #region IInputAxis2D Members


  public Axis2DState GetState {
    get {
      return m_currentState;
    }
  }

  #endregion

  #region IAxis Members
  public float X {
    // X and Y read the last sampled value, not a live one.
    get { return Value.x; }
  }

  public float Y {
    get { return Value.y; }
  }
  #endregion
}
}
