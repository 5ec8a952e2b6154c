/*
 * Holds, for an Xbox 360 gamepad, two tables that map actions of type T to buttons and to axes;
 * MapButton and MapAxis add entries through InputMapping.Map.
 */
using Engine.Input.Devices.Controllers;

namespace Engine.Input.Devices.XBox360
{
    public class Xbox360ControllerInputMappings<T> : InputMappings<IXbox360Gamepad>
    {
        public InputMapping<T, Button> Buttons = new InputMapping<T, Button>();
        public InputMapping<T, Axis> Axis = new InputMapping<T, Axis>();
        public Xbox360ControllerInputMappings() { }
        public Xbox360ControllerInputMappings(IXbox360Gamepad device) : base(device)
        { }

        public void MapButton(T action, Button button)
        {
            Buttons.Map(action, button);
        }

        public void MapAxis(T action, Axis axis)
        {
            this.Axis.Map(action, axis);
        }
    }
}
