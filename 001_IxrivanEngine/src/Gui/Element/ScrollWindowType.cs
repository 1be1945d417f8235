/*
 * Horizontal or Vertical choice for a scroll window.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Ixrivan.Engine.Gui.Element
{
    public enum ScrollWindowType
    {
        Horizontal,
        Vertical
    }
}
