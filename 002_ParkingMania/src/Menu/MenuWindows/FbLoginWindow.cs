/*
 * Builds a centred modal plate with a multiline message and two buttons in its bottom row. The
 * login button, on the right, only raises OnLoginButtonClicked, and what follows is left to its
 * listeners. The back button, on the left, closes the window through RaiseWindowClosed. Every
 * element is added to its parent before it is positioned, because the alignments place it against
 * that parent.
 */
using System;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Microsoft.Xna.Framework;

namespace ParkingMania.Menu.MenuWindows
{
    /// <summary>
    /// Asks the player to log in to Facebook: its login button raises OnLoginButtonClicked, its
    /// back button closes it.
    /// </summary>
    public class FbLoginWindow : ClosableModalWindow, IBackKeyHandler
    {
        private static readonly Vector2 PLATE_SIZE = new Vector2(1100, 620);
        private static readonly Vector2 BUTTON_SIZE = new Vector2(420, 150);
        private const float BKG_ALPHA = 0.6f;

        /// <summary>
        /// The event starts with an empty delegate, so the button handler can raise it without a
        /// check.
        /// </summary>
        public event Action OnLoginButtonClicked = delegate { };

        public FbLoginWindow()
            : base("FbLoginWindow", BKG_ALPHA)
        {
            var plate = new SlicedImage(MenuPresets.SlicedButtonName, PLATE_SIZE, MenuPresets.SlicedButtonOffset, MenuPresets.FacebookPanelConnectBackColor);
            // The size is set again after the sliced image is constructed with PLATE_SIZE.
            plate.Size = PLATE_SIZE;
            AddChild(plate);
            plate.PlaceInCenterOfParent();

            var text = new Label(MenuPresets.Font28, "fb_login_text");
            // Width is the plate width less the offset on each side, so 1100 - 2 *
            // ButtonsTitleOffset. A height of 0 is given, and the label is multiline.
            text.Size = new Vector2(PLATE_SIZE.X - 2 * MenuPresets.ButtonsTitleOffset, 0);
            text.IsMultiline = true;
            text.NormalTextColor = Color.White;
            plate.AddChild(text);
            text.SetPosition(0, MenuPresets.ButtonsTitleOffset, WindowHAlign.Center, WindowVAlign.Top);

            var loginButton = _CreateButton(plate, "fb_login", MenuPresets.FacebookButtonNormalColor, MenuPresets.FacebookButtonPressedColor, WindowHAlign.Right);
            // The click argument is ignored.
            loginButton.Clicked += _ => OnLoginButtonClicked();
            var backButton = _CreateButton(plate, "back", MenuPresets.BackButtonNormalColor, MenuPresets.BackButtonPressedColor, WindowHAlign.Left);
            // RaiseWindowClosed is attached directly as the click handler.
            backButton.Clicked += RaiseWindowClosed;
        }

        /// <summary>
        /// Both buttons share size, font and white text, and sit at the bottom, inset by
        /// ButtonsTitleOffset from the side given by hAlign and from the bottom edge.
        /// </summary>
        private static SlicedButton _CreateButton(Window plate, string text, Color normalColor, Color pressedColor, WindowHAlign hAlign)
        {
            var button = new SlicedButton(MenuPresets.SlicedButtonName, normalColor, pressedColor, BUTTON_SIZE, MenuPresets.SlicedButtonOffset, text, MenuPresets.Font28);
            button.HorizontalAlignment = HorizontalAlignment.Center;
            button.VerticalAlignment = VerticalAlignment.Center;
            button.NormalTextColor = Color.White;
            plate.AddChild(button);
            button.SetPosition(MenuPresets.ButtonsTitleOffset, MenuPresets.ButtonsTitleOffset, hAlign, WindowVAlign.Bottom);
            return button;
        }
    }
}
