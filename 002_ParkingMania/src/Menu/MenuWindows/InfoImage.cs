/*
 * Base plate for info windows, with a bottom-centred OK button. The plate does not hide or remove
 * itself; pressing OK only raises Closed, and the owner acts on it. Subclasses add their content
 * as further children.
 */
using System;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Microsoft.Xna.Framework;

namespace ParkingMania.Menu.MenuWindows
{
    /// <summary>
    /// The plate of an info window: subclasses put what they tell on it, above its OK button,
    /// which raises Closed.
    /// </summary>
    public class InfoImage : SlicedImage
    {
        private static readonly Vector2 PLATE_SIZE = new Vector2(1100, 700);
        private static readonly Vector2 BUTTON_SIZE = new Vector2(400, 150);

        /// <summary>
        /// The event starts with an empty delegate, so the OK handler can raise it without a check.
        /// </summary>
        public event Action Closed = delegate { };

        public InfoImage()
            : base(MenuPresets.SlicedButtonName, PLATE_SIZE, MenuPresets.SlicedButtonOffset, MenuPresets.InfoImageColor)
        {
            // The size is set again after the base constructor is given PLATE_SIZE.
            Size = PLATE_SIZE;
            var okButton = new SlicedButton(MenuPresets.SlicedButtonName, MenuPresets.GreenButtonNormalColor, MenuPresets.GreenButtonPressedColor,
                                            BUTTON_SIZE, MenuPresets.SlicedButtonOffset, "Ok", MenuPresets.Font28);
            okButton.HorizontalAlignment = HorizontalAlignment.Center;
            okButton.VerticalAlignment = VerticalAlignment.Center;
            okButton.NormalTextColor = Color.White;
            okButton.Clicked += _ => Closed();
            AddChild(okButton);
            // The button is placed after AddChild, so it is aligned against this plate.
            okButton.SetPosition(0, MenuPresets.ButtonsTitleOffset, WindowHAlign.Center, WindowVAlign.Bottom);
        }
    }
}
