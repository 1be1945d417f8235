/*
 * Receives a gamepad button press or release and returns a bool.
 */
namespace Ixrivan.Engine.Services.Input
{
    public interface IGamepadButtonHandler
    {
        bool OnGamepadButton(GamepadButton button, bool isPressed);
    }
}
