/*
 * Two small enums: a button's Normal or Pressed state, and a Left or Right cursor position.
 */
using Ixrivan.Engine;
using Ixrivan.Engine.Services;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Ixrivan.Engine.Gui.Element
{
    public enum ButtonState
    {
        Normal,
        Pressed,
    }

    public enum CursorPosition
    {
        Left,
        Right,
    }
}
