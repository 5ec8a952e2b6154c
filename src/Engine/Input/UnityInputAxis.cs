/*
 * Wraps one named Unity Input Manager axis, checking at construction that the name exists and
 * storing the latest reading each time Sample runs.
 */
using System;
using UnityEngine;
using Engine.Input;

namespace Engine.Input {
  public class UnityInputAxis : IInputAxis {
    private AxisState m_currentState;
    private string m_axisName = string.Empty;

    public UnityInputAxis(string axisName) {
      // The probe's result is discarded; it only serves to throw when the name is unknown, which
      // is rethrown with a clearer message.
      try {
        // This will fail if Input Manager does not contain axisName.
        UnityEngine.Input.GetAxis( axisName);
        m_axisName = axisName;
      } catch {
        throw new Exception( axisName + " is not defined inside Unity's Input Manager interface." );
      }
    }

    #region IAxis Members
    public float Value {
      get { return this.m_currentState.Value; }
      private set { this.m_currentState.Value = value; }
    }
    #endregion

    #region IInputAxis Members


    public AxisState GetState {
      get { return this.m_currentState; }
    }

    #endregion

    public void Sample() {
      this.Value = UnityEngine.Input.GetAxis( this.m_axisName );
    }
  }
}
