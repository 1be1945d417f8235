using Ixrivan.Engine.Services;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Ixrivan.Engine.Gui
{
    /// <summary>Horizontal alignment types.<br />
    /// Example of usage: new BitmapText() {HorizontalAlignment = HorizontalAlignment.Left}. </summary>
    public enum HorizontalAlignment
    {
        /// <summary>
        /// Horizontal placement of text inside its bounds.
        /// </summary>
        Left,
        Center,
        Right
    }

    /// <summary>Vertical alignment types. <br />
    /// Example of usage: new BitmapText() {VerticalAlignment = VerticalAlignment.Top}. </summary>
    public enum VerticalAlignment
    {
        /// <summary>
        /// Vertical placement of text inside its bounds.
        /// </summary>
        Top,
        Center,
        Bottom
    }

    /// <summary>
    /// UI: Horizontal alignment for widgets.
    /// </summary>
    public enum WindowHAlign
    {
        /// <summary> Will align left edge of window to parents left edge.</summary>
        Left,
        /// <summary> Will align center of window to parents center along X.</summary>
        Center,
        /// <summary> Will align right edge of window to parents right edge.</summary>
        Right,
    }

    /// <summary>
    /// UI: Vertical alignment for widgets.
    /// </summary>
    public enum WindowVAlign
    {
        /// <summary> Will align top edge of window to parents top edge.</summary>
        Top,
        /// <summary> Will align center of window to parents center along Y.</summary>
        Center,
        /// <summary> Will align bottom edge of window to parents bottom edge.</summary>
        Bottom,
    }
}
