/*
 * Builds the shared layout of a dialog window: CreatePlate sizes the dialog to the whole menu,
 * puts a black backdrop of the given alpha under everything and centres a sliced plate with a
 * white multiline title at its top. CreateButton and AddLines then place their elements on the
 * plate that CreatePlate returns, so it runs first.
 */
using System.Collections.Generic;
using Ixrivan.Engine;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Microsoft.Xna.Framework;

namespace ParkingMania.Menu.MenuWindows
{
    /// <summary>
    /// The look the buying dialogs share: a plate over the darkened menu, its title on top and
    /// its buttons along its bottom.
    /// </summary>
    internal static class MenuDialogs
    {
        /// <summary>
        /// The dialog covers the menu space and takes the touches that miss the plate.
        /// </summary>
        public static SlicedImage CreatePlate(Window dialog, Vector2 size, float bkgAlpha, string title)
        {
            dialog.Size = new Vector2(PlatformPreferences.MenuWidth, PlatformPreferences.MenuHeight);
            dialog.IsHandlingInput = true;
            var bkg = new UiRectangle("bkg");
            bkg.Color = Color.Black;
            bkg.Alpha = bkgAlpha;
            // The backdrop copies the dialog's size, so it is set after the dialog's size is set.
            bkg.Size = dialog.Size;
            dialog.AddChild(bkg);

            var plate = new SlicedImage(MenuPresets.SlicedButtonName, size, MenuPresets.SlicedButtonOffset, MenuPresets.InfoImageColor);
            plate.Size = size;
            dialog.AddChild(plate);
            // Centring comes after AddChild so the plate has a parent to centre in.
            plate.PlaceInCenterOfParent();

            var titleLabel = new Label(MenuPresets.Font28, title);
            // The title is inset by the offset on both sides; a 1450-wide plate leaves 1450 minus
            // twice the offset.
            titleLabel.Size = new Vector2(size.X - 2 * MenuPresets.ButtonsTitleOffset, 0);
            titleLabel.IsMultiline = true;
            titleLabel.NormalTextColor = Color.White;
            plate.AddChild(titleLabel);
            titleLabel.SetPosition(0, MenuPresets.ButtonsTitleOffset, WindowHAlign.Center, WindowVAlign.Top);
            return plate;
        }

        public static SlicedButton CreateButton(Window plate, string text, Vector2 size, WindowHAlign hAlign)
        {
            var button = new SlicedButton(MenuPresets.SlicedButtonName, MenuPresets.GreenButtonNormalColor, MenuPresets.GreenButtonPressedColor,
                                          size, MenuPresets.SlicedButtonOffset, text, MenuPresets.Font28);
            button.HorizontalAlignment = HorizontalAlignment.Center;
            button.VerticalAlignment = VerticalAlignment.Center;
            button.NormalTextColor = Color.White;
            plate.AddChild(button);
            // A centred button sits at x 0, and a left or right one is inset by the offset from
            // its edge. Every button keeps the same bottom inset.
            button.SetPosition(hAlign == WindowHAlign.Center ? 0 : MenuPresets.ButtonsTitleOffset, MenuPresets.ButtonsTitleOffset, hAlign, WindowVAlign.Bottom);
            return button;
        }

        /// <summary>
        /// The lines down the plate from its top, the first in the title's font and colour.
        /// </summary>
        public static void AddLines(Window plate, IEnumerable<string> lines)
        {
            // Lines start at the top offset, and an empty sequence adds nothing.
            float y = MenuPresets.ButtonsTitleOffset;
            foreach (var line in lines)
            {
                // Only the first line sees y still at its start value. After it, y moves below
                // that label, so later lines get Font25 and white.
                var label = new Label(y == MenuPresets.ButtonsTitleOffset ? MenuPresets.Font28 : MenuPresets.Font25, line);
                label.NormalTextColor = y == MenuPresets.ButtonsTitleOffset ? MenuPresets.BankImageColor : Color.White;
                plate.AddChild(label);
                label.SetPosition(0, y, WindowHAlign.Center, WindowVAlign.Top);
                // Each next line starts half an offset below the bottom of the previous label.
                y = label.Bottom + MenuPresets.ButtonsTitleOffset / 2;
            }
        }
    }
}
