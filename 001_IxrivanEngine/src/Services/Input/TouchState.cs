/*
 * Touch states; UiSystem returns a touch to its pool once Released.
 */
namespace Ixrivan.Engine.Services.Input
{
    public enum TouchState
    {
        Invalid,
        Moved,
        Pressed,
        Released,
    }
}
