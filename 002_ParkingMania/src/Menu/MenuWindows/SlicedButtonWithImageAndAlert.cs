/*
 * Adds an alert icon to a sliced button with an image, with a write-only IsAlert that turns the
 * icon on or off.
 */
using Ixrivan.Engine;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Microsoft.Xna.Framework;

namespace ParkingMania.Menu.MenuWindows
{
    public class SlicedButtonWithImageAndAlert : SlicedButtonWithImage
    {
        /// <summary>
        /// The alert icon sits in the button's top right corner, hidden until IsAlert is set.
        /// </summary>
        public SlicedButtonWithImageAndAlert(string slicedImage, Color normalColor, Color pressedColor, Vector2 size, string image, string text = null)
            : base(slicedImage, normalColor, pressedColor, size, image, text)
        {
            _alertIcon = new Image("ui/icon_alert.png");
            AddChild(_alertIcon);
            _alertIcon.SetPosition(MenuPresets.SlicedButtonOffset, MenuPresets.SlicedButtonOffset, WindowHAlign.Right, WindowVAlign.Top);
            _alertIcon.IsVisible = false;
        }

        private Image _alertIcon;

        public bool IsAlert
        {
            // There is no getter, so the alert state cannot be read back.
            set { _alertIcon.IsVisible = value; }
        }
    }
}
