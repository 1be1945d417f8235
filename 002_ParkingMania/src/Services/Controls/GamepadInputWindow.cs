/*
 * Turns four gamepad buttons into car input actions and passes each press and release, with its
 * state, to the InputActionReceived listeners.
 */
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Services.Input;
using Ixrivan.Engine.Gui.Element;

namespace ParkingMania.Services.Controls
{
    public class GamepadInputWindow : Window, IGamepadButtonHandler
    {
        public delegate void InputActionDelegate(CarInputController.InputAction action, bool isPressed);

        private InputActionDelegate _actionReceived;
        public event InputActionDelegate InputActionReceived
        {
            add { _actionReceived += value; }
            remove { _actionReceived -= value; }
        }

        /// <summary>
        /// A drives, B brakes and reverses, the pad's left and right steer; the other buttons are
        /// left to the menus.
        /// </summary>
        public bool OnGamepadButton(GamepadButton button, bool isPressed)
        {
            var action = _Action(button);
            // Returns false for a button with no action or when nobody listens, so the button is
            // reported as not taken. Otherwise the action goes out and true is returned.
            if (action == CarInputController.InputAction.None || _actionReceived == null)
                return false;
            _actionReceived(action, isPressed);
            return true;
        }

        private static CarInputController.InputAction _Action(GamepadButton button)
        {
            switch (button)
            {
                case GamepadButton.A: return CarInputController.InputAction.Throttle;
                case GamepadButton.B: return CarInputController.InputAction.Brake;
                case GamepadButton.DpadRight: return CarInputController.InputAction.WheelRight;
                case GamepadButton.DpadLeft: return CarInputController.InputAction.WheelLeft;
                // Every other button maps to None.
                default: return CarInputController.InputAction.None;
            }
        }
    }
}
