/*
 * Exposes one Steam controller, chosen by device index, as a set of buttons, four pad axes and two
 * 2D pads. The constructor builds every mechanism and registers each with the device; Sample then
 * polls Steamworks once and writes the new button bits and scaled pad positions into those shared
 * objects. The 2D pads hold references to the same 1D axes, so they see the values Sample writes.
 * Lookup methods hand out the stored objects, so callers keep live references rather than
 * snapshots.
 */
using Engine.Input.Devices.Controllers;
using Engine.Input.Devices.Mechanisms;
using Steamworks;
using System.Collections.Generic;

namespace Engine.Input.Devices.Controllers.SteamController
{
    public class SteamControllerDevice : InputDevice, ISteamController
    {
        /// <summary>
        /// Index passed to Steamworks.SteamController.GetControllerState by both Sample and
        /// IsConnected.
        /// </summary>
        uint                                m_deviceIndex;

        protected Dictionary<Buttons, Button>   m_buttons = new Dictionary<Buttons, Button>();
        protected Dictionary<Axis1D, BasicAxis1D>      m_axis1D = new Dictionary<Axis1D, BasicAxis1D>();
        protected Dictionary<Axis2D, IInputAxis2D>      m_axis2D = new Dictionary<Axis2D, IInputAxis2D>();
        
        public SteamControllerDevice(uint deviceIndex)
        {
            m_deviceIndex = deviceIndex;
            // Add throws on a duplicate key, so each button may appear only once here; these are
            // the only keys Button() can find.
            m_buttons.Add(Buttons.Button0, new Button());
            m_buttons.Add(Buttons.Button1, new Button());
            m_buttons.Add(Buttons.Button2, new Button());
            m_buttons.Add(Buttons.Button3, new Button());
            m_buttons.Add(Buttons.Touch0, new Button());
            m_buttons.Add(Buttons.Touch1, new Button());
            m_buttons.Add(Buttons.Touch2, new Button());
            m_buttons.Add(Buttons.Touch3, new Button());
            m_buttons.Add(Buttons.Menu, new Button());
            m_buttons.Add(Buttons.Steam, new Button());
            m_buttons.Add(Buttons.Escape, new Button());
            m_buttons.Add(Buttons.LeftClick, new Button());
            m_buttons.Add(Buttons.RightClick, new Button());
            m_buttons.Add(Buttons.LeftBumper, new Button());
            m_buttons.Add(Buttons.RightBumper, new Button());
            m_buttons.Add(Buttons.LeftTrigger, new Button());
            m_buttons.Add(Buttons.RightTrigger, new Button());
            m_buttons.Add(Buttons.BackLeft, new Button());
            m_buttons.Add(Buttons.BackRight, new Button());

            // Indexer assignment is used for the axes, so a repeated key would overwrite rather
            // than throw.
            m_axis1D[Axis1D.LeftX] = new BasicAxis1D();
            m_axis1D[Axis1D.LeftY] = new BasicAxis1D();
            m_axis1D[Axis1D.RightX] = new BasicAxis1D();
            m_axis1D[Axis1D.RightY] = new BasicAxis1D();

            // Each 2D pad wraps the same BasicAxis1D objects stored above, so setting the 1D
            // values in Sample also feeds the pads.
            m_axis2D[Axis2D.Left] = new Axis2DCombined(m_axis1D[Axis1D.LeftX],m_axis1D[Axis1D.LeftY]);
            m_axis2D[Axis2D.Right] = new Axis2DCombined(m_axis1D[Axis1D.RightX], m_axis1D[Axis1D.RightY]);

            // Every button, 1D axis and 2D pad is registered with the device through
            // AddMechanisms.
            foreach (var pair in m_buttons)
            {
                AddMechanisms(pair.Value);
            }

            foreach(var pair in m_axis1D)
            {
                AddMechanisms(pair.Value);
            }

            foreach (var pair in m_axis2D)
            {
                AddMechanisms(pair.Value);
            }
        }

        public IInputButton Button(Buttons button)
        {
            // A key not added in the constructor throws KeyNotFoundException.
            return m_buttons[button];
        }

        public IInputAxis Axis1(Axis1D axis)
        {
            return m_axis1D[axis];
        }

        public IInputAxis2D Axis2(Axis2D axis)
        {
            return m_axis2D[axis];
        }

        public override void Sample()
        {
            try
            {
                // If the Steam client interop check throws, Sample returns without touching any
                // state, so every mechanism keeps its last values.
                Steamworks.InteropHelp.TestIfAvailableClient();
            }
            catch
            {
                return;
            }
            SteamControllerState_t state = new SteamControllerState_t();
            bool connected = Steamworks.SteamController.GetControllerState(m_deviceIndex, out state);
            // A disconnected controller also returns early, skipping base.Sample.
            if (!connected) return;
            // Each button reads one bit of ulButtons; a nonzero result of the mask means pressed.
            m_buttons[Buttons.Button0].CurrentState.IsPressed = ((state.ulButtons & 0x00000010) != 0);
            m_buttons[Buttons.Button1].CurrentState.IsPressed = ((state.ulButtons & 0x00000020) != 0);
            m_buttons[Buttons.Button2].CurrentState.IsPressed = ((state.ulButtons & 0x00000040) != 0);
            m_buttons[Buttons.Button3].CurrentState.IsPressed = ((state.ulButtons & 0x00000080) != 0);
            m_buttons[Buttons.Touch0].CurrentState.IsPressed = ((state.ulButtons & 0x00000100) != 0);
            m_buttons[Buttons.Touch1].CurrentState.IsPressed = ((state.ulButtons & 0x00000200) != 0);
            m_buttons[Buttons.Touch2].CurrentState.IsPressed = ((state.ulButtons & 0x00000400) != 0);
            m_buttons[Buttons.Touch3].CurrentState.IsPressed = ((state.ulButtons & 0x00000800) != 0);
            m_buttons[Buttons.Menu].CurrentState.IsPressed = ((state.ulButtons & 0x00001000) != 0);
            m_buttons[Buttons.Steam].CurrentState.IsPressed = ((state.ulButtons & 0x00002000) != 0);
            m_buttons[Buttons.Escape].CurrentState.IsPressed = ((state.ulButtons & 0x00004000) != 0);
            m_buttons[Buttons.LeftClick].CurrentState.IsPressed = ((state.ulButtons & 0x00020000) != 0);
            m_buttons[Buttons.RightClick].CurrentState.IsPressed = ((state.ulButtons & 0x00040000) != 0);
            m_buttons[Buttons.LeftBumper].CurrentState.IsPressed = ((state.ulButtons & 0x00000008) != 0);
            m_buttons[Buttons.RightBumper].CurrentState.IsPressed = ((state.ulButtons & 0x00000004) != 0);
            m_buttons[Buttons.LeftTrigger].CurrentState.IsPressed = ((state.ulButtons & 0x00000002) != 0);
            m_buttons[Buttons.RightTrigger].CurrentState.IsPressed = ((state.ulButtons & 0x00000001) != 0);
            m_buttons[Buttons.BackLeft].CurrentState.IsPressed = ((state.ulButtons & 0x00008000) != 0);
            m_buttons[Buttons.BackRight].CurrentState.IsPressed = ((state.ulButtons & 0x00010000) != 0);

            // Raw pad readings are divided by 32767, so 32767 becomes 1.0 and -16384 becomes about
            // -0.5.
            m_axis1D[Axis1D.LeftX].Value = state.sLeftPadX / (float)32767;
            m_axis1D[Axis1D.LeftY].Value = state.sLeftPadY / (float)32767;
            m_axis1D[Axis1D.RightX].Value = state.sRightPadX / (float)32767;
            m_axis1D[Axis1D.RightY].Value = state.sRightPadY / (float)32767;
            
            // Reached only after a successful read, once the fresh values are in place.
            base.Sample();
        }

        public bool IsConnected
        {
            get
            {
                // Queries Steamworks on each access, without the client-availability check Sample
                // performs, and discards the returned state.
                SteamControllerState_t state = new SteamControllerState_t();
                return Steamworks.SteamController.GetControllerState(m_deviceIndex, out state);
            }
        }
    }
}
