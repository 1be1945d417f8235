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

        /// <summary>
        /// A button of the options list: its text centred, dark on the options' colour.
        /// </summary>
        public OptionButton(string text, Vector2 size)
            : base(MenuPresets.SlicedButtonName, MenuPresets.OptionsButtonNormalColor, MenuPresets.OptionsButtonPressedColor, size, MenuPresets.SlicedButtonOffset, text, MenuPresets.Font25)
        {
            HorizontalAlignment = HorizontalAlignment.Center;
            VerticalAlignment = VerticalAlignment.Center;
            NormalTextColor = MenuPresets.DarkFontColor;
        }
    }
}
