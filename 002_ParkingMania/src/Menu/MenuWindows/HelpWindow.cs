/*
 * Shows a centred modal plate with a title, a multiline help text under it, and a bottom-centred
 * back button that closes the window through RaiseWindowClosed. Each element is added to the plate
 * before it is positioned.
 */
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Microsoft.Xna.Framework;

namespace ParkingMania.Menu.MenuWindows
{
    /// <summary>
    /// The help of the options: how the game is played, on a plate, and the back button that
    /// closes it.
    /// </summary>
    public class HelpWindow : ClosableModalWindow, IBackKeyHandler
    {
        /// <summary>
        /// The plate is larger than the other info windows so that it can hold the longer text.
        /// </summary>
        private static readonly Vector2 PLATE_SIZE = new Vector2(1300, 900);
        private static readonly Vector2 BUTTON_SIZE = new Vector2(400, 150);
        private const float BKG_ALPHA = 0.6f;

        public HelpWindow()
            : base("HelpWindow", BKG_ALPHA)
        {
            var plate = new SlicedImage(MenuPresets.SlicedButtonName, PLATE_SIZE, MenuPresets.SlicedButtonOffset, MenuPresets.InfoImageColor);
            plate.Size = PLATE_SIZE;
            AddChild(plate);
            plate.PlaceInCenterOfParent();

            var title = new Label(MenuPresets.Font28, "help");
            // The title uses BankImageColor as its text colour.
            title.NormalTextColor = MenuPresets.BankImageColor;
            plate.AddChild(title);
            title.SetPosition(0, MenuPresets.ButtonsTitleOffset, WindowHAlign.Center, WindowVAlign.Top);

            var text = new Label(MenuPresets.Font25, "help_text");
            // The text spans the plate width less the offset on each side; its height is given as
            // 0.
            text.Size = new Vector2(PLATE_SIZE.X - 2 * MenuPresets.ButtonsTitleOffset, 0);
            text.IsMultiline = true;
            text.NormalTextColor = Color.White;
            plate.AddChild(text);
            // The text's top is placed below title.Bottom plus the offset, so the title has to be
            // added and positioned first.
            text.SetPosition(0, title.Bottom + MenuPresets.ButtonsTitleOffset, WindowHAlign.Center, WindowVAlign.Top);

            var backButton = new SlicedButton(MenuPresets.SlicedButtonName, MenuPresets.BackButtonNormalColor, MenuPresets.BackButtonPressedColor,
                                              BUTTON_SIZE, MenuPresets.SlicedButtonOffset, "back", MenuPresets.Font28);
            backButton.HorizontalAlignment = HorizontalAlignment.Center;
            backButton.VerticalAlignment = VerticalAlignment.Center;
            backButton.NormalTextColor = Color.White;
            // The click goes straight to RaiseWindowClosed, which closes the window.
            backButton.Clicked += RaiseWindowClosed;
            plate.AddChild(backButton);
            // The button is centred horizontally and inset by ButtonsTitleOffset from the plate's
            // bottom.
            backButton.SetPosition(0, MenuPresets.ButtonsTitleOffset, WindowHAlign.Center, WindowVAlign.Bottom);
        }
    }
}
