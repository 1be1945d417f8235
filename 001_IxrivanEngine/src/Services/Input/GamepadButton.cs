/*
 * Gamepad buttons, with None as the default zero value.
 */
namespace Ixrivan.Engine.Services.Input
{
    public enum GamepadButton
    {
        None,
        A,
        B,
        X,
        Y,
        L1,
        R1,
        Select,
        Start,
        DpadLeft,
        DpadRight,
        DpadUp,
        DpadDown,
    }
}
