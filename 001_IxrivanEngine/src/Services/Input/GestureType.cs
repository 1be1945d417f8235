/*
 * Kinds of gesture; None is the zero value, and UiSystem.InjectGesture takes one.
 */
namespace Ixrivan.Engine.Services.Input
{
    public enum GestureType
    {
        None,
        Tap,
        DoubleTap,
        Hold,
        HorizontalDrag,
        VerticalDrag,
        FreeDrag,
        Pinch,
        Flick,
        DragComplete,
        PinchComplete,
    }
}
