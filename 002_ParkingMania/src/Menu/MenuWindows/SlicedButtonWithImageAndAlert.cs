using Ixrivan.Engine;
using Ixrivan.Engine.Gui.Element;
using Microsoft.Xna.Framework;

namespace ParkingMania.Menu.MenuWindows
{
    public class SlicedButtonWithImageAndAlert : SlicedButtonWithImage
    {
        private Image _alertIcon;

        /// <summary>
        /// Write-only; it needs _alertIcon to exist before it is set.
        /// </summary>
        public bool IsAlert
        {
            set { _alertIcon.Visible = value; }
        }
    }
}
