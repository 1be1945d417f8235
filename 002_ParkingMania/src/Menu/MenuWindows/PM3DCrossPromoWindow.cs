/*
 * A modal window that promotes another game. It shows a plate with a title, text, a "get it"
 * button that opens the game's store page and closes the window, and a back button that raises
 * WindowClosed. PopTheOffer is hidden while the window shows and restored on hide if it had been
 * visible. Closing unsubscribes those handlers through Dispose.
 */
using System;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Services.Localization;
using Microsoft.Xna.Framework;
using ParkingMania.Gui;
using ParkingMania.Utils;
using Ixrivan.Engine.Animation;
using ParkingMania.States.Game;
using ParkingMania.Platform;
using ParkingMania.Services;

namespace ParkingMania.Menu.MenuWindows
{
    class PM3DCrossPromoWindow : ClosableModalWindow, IDisposable
    {
        /// <summary>
        /// The promoted game's page in the App Store (a placeholder address).
        /// </summary>
        private const string CROSS_PROMO_URL = "https://apps.example/parking-3d";

        private static readonly Vector2 PLATE_SIZE = new Vector2(1200, 760);
        private static readonly Vector2 BUTTON_SIZE = new Vector2(440, 150);
        private const float BKG_ALPHA = 0.6f;

        /// <summary>
        /// Set when the window is shown and reset when it is hidden, so a later hide does not show
        /// the offer again.
        /// </summary>
        private bool _popTheOfferWasVisible;

        /// <summary>
        /// The promoted game on a plate: its title and text, the button that opens its page and
        /// the back button.
        /// </summary>
        public PM3DCrossPromoWindow()
            : base("PM3DCrossPromoWindow", BKG_ALPHA)
        {
            var plate = new SlicedImage(MenuPresets.SlicedButtonName, PLATE_SIZE, MenuPresets.SlicedButtonOffset, MenuPresets.InfoImageColor);
            plate.Size = PLATE_SIZE;
            AddChild(plate);
            plate.PlaceInCenterOfParent();

            var title = new Label(MenuPresets.Font28, "cross_promo");
            title.NormalTextColor = MenuPresets.BankImageColor;
            plate.AddChild(title);
            title.SetPosition(0, MenuPresets.ButtonsTitleOffset, WindowHAlign.Center, WindowVAlign.Top);

            var text = new Label(MenuPresets.Font25, "cross_promo_text");
            // The text spans the plate minus one margin on each side, and wraps.
            text.Size = new Vector2(PLATE_SIZE.X - 2 * MenuPresets.ButtonsTitleOffset, 0);
            text.IsMultiline = true;
            text.NormalTextColor = Color.White;
            plate.AddChild(text);
            // The text begins one margin below the title.
            text.SetPosition(0, title.Bottom + MenuPresets.ButtonsTitleOffset, WindowHAlign.Center, WindowVAlign.Top);

            var getButton = _AddButton(plate, "get_it", MenuPresets.GreenButtonNormalColor, MenuPresets.GreenButtonPressedColor, WindowHAlign.Right);
            getButton.Clicked += _ => _OnGetButtonClicked();
            var backButton = _AddButton(plate, "back", MenuPresets.BackButtonNormalColor, MenuPresets.BackButtonPressedColor, WindowHAlign.Left);
            // Back raises WindowClosed directly rather than calling Close.
            backButton.Clicked += RaiseWindowClosed;

            Shown += _OnShown;
            Hidden += _OnHidden;
            // Closing runs Dispose, which unsubscribes Shown and Hidden.
            WindowClosed += _ => _OnClosed();
        }

        private static SlicedButton _AddButton(Window plate, string text, Color normalColor, Color pressedColor, WindowHAlign align)
        {
            var button = new SlicedButton(MenuPresets.SlicedButtonName, normalColor, pressedColor, BUTTON_SIZE, MenuPresets.SlicedButtonOffset, text, MenuPresets.Font28);
            button.HorizontalAlignment = HorizontalAlignment.Center;
            button.VerticalAlignment = VerticalAlignment.Center;
            button.NormalTextColor = Color.White;
            plate.AddChild(button);
            // The same corner offsets with opposite alignments put "get it" at the bottom right
            // and back at the bottom left.
            button.SetPosition(MenuPresets.ButtonsTitleOffset, MenuPresets.ButtonsTitleOffset, align, WindowVAlign.Bottom);
            return button;
        }

        /// <summary>
        /// The promoted game's page opens, and the window closes.
        /// </summary>
        private void _OnGetButtonClicked()
        {
            PlatformCommandsService.Instance.OpenUrl(CROSS_PROMO_URL);
            Close();
        }

        /// <summary>
        /// The offers wait hidden while the window shows.
        /// </summary>
        void _OnShown(Window window)
        {
            _popTheOfferWasVisible = PlatformServices.PopTheOffer.IsVisible;
            if (_popTheOfferWasVisible)
                PlatformServices.PopTheOffer.Hide();
        }

        void _OnHidden(Window window)
        {
            if (_popTheOfferWasVisible)
                PlatformServices.PopTheOffer.Show();
            _popTheOfferWasVisible = false;
        }

        void _OnClosed()
        {
            Dispose();
        }

        public void Dispose()
        {
            Shown -= _OnShown;
            Hidden -= _OnHidden;
        }
    }
}
