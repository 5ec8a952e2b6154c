/*
 * Stands in for a gamepad that is never connected: every button, axis and 2D axis lookup returns
 * the same shared placeholder object regardless of the key, AnyButton always reports false without
 * running the query, and IsConnected is false.
 */
using Engine.Input.Devices.Controllers;
using Engine.Input.Devices.Mechanisms;
using System;
namespace Engine.Input.Devices.Generic
{
    public class DummyGenericGamepad : InputDevice, IGenericConsoleGamepad
    {
        IInputButton m_dummyButton = new Button();
        IInputAxis m_dummyAxis1D = new EmptyInputAxis();
        IInputAxis2D m_dummyAxis2D = new EmptyInputAxis2D();

        public DummyGenericGamepad()
        {
        }

        public bool AnyButton(Predicate<IInputButton> query)
        {
            return false;
        }

        public IInputButton Button(Buttons button)
        {
            return m_dummyButton;
        }

        public IInputAxis Axis1D(Axis1D button)
        {
            return m_dummyAxis1D;
        }

        public IInputAxis2D Axis2D(Axis2D button)
        {
            return m_dummyAxis2D;
        }

        public bool IsConnected
        {
            get { return false; }
        }
    }
}
