using Ixrivan.Engine;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Microsoft.Xna.Framework;

namespace ParkingMania.Menu.MenuWindows
{
    internal class OptionButton : SlicedButton
    {
        /// <summary>
        /// Zero, so options are laid out with no extra shift.
        /// </summary>
        private static readonly float _offset = 0.0f;
    }
}
