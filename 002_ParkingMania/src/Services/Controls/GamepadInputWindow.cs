using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Services.Input;
using Ixrivan.Engine.Gui.Element;

namespace ParkingMania.Services.Controls
{
    /// <summary>
    /// Window that passes gamepad button actions to subscribers together with their pressed state.
    /// </summary>
    public class GamepadInputWindow : Window, IGamepadButtonHandler
    {
        public delegate void InputActionDelegate(CarInputController.InputAction action, bool isPressed);

        private InputActionDelegate _actionReceived;
        public event InputActionDelegate InputActionReceived
        {
            add { _actionReceived += value; }
            remove { _actionReceived -= value; }
        }
    }
}
