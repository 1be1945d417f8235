/*
 * A modal apology on a darkened background, with an info plate whose OK closes it. PopTheOffer is
 * hidden while it shows and restored on hide if it had been visible. Closing clears the static
 * NeedShow flag, so the apology is no longer due.
 */
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Microsoft.Xna.Framework;
using ParkingMania.Gui;
using ParkingMania.Platform;
using ParkingMania.Services.GameContent;

namespace ParkingMania.Menu.MenuWindows
{
    internal class SorryWindow : ClosableModalWindow
    {
        private const float BKG_ALPHA = 0.6f;

        /// <summary>
        /// The apology on the info plate; its OK closes the dialog.
        /// </summary>
        public SorryWindow()
            : base("SorryWindow", BKG_ALPHA)
        {
            var plate = new InfoImage();
            AddChild(plate);
            plate.PlaceInCenterOfParent();
            // The plate's Closed event calls this window's Close directly.
            plate.Closed += Close;
            var text = new Label(MenuPresets.Font28, "sorry_text");
            text.Size = new Vector2(plate.Width - 2 * MenuPresets.ButtonsTitleOffset, 0);
            text.IsMultiline = true;
            text.NormalTextColor = Color.White;
            plate.AddChild(text);
            text.SetPosition(0, MenuPresets.ButtonsTitleOffset, WindowHAlign.Center, WindowVAlign.Top);
            Shown += _OnShown;
            Hidden += _OnHidden;
            WindowClosed += _ => _OnClosed();
        }

        private bool _prevPopTheOfferVisible;
        void _OnShown(Window window)
        {
            _prevPopTheOfferVisible = PlatformServices.PopTheOffer.IsVisible;
            if (_prevPopTheOfferVisible)
                PlatformServices.PopTheOffer.Hide();
        }

        void _OnHidden(Window window)
        {
            if (_prevPopTheOfferVisible)
                PlatformServices.PopTheOffer.Show();
        }

        /// <summary>
        /// Static, so code outside any instance can mark the apology as due; it is cleared when the
        /// window closes.
        /// </summary>
        public static bool NeedShow { get; set; }

        /// <summary>
        /// Once seen, the apology is not due any more.
        /// </summary>
        private void _OnClosed()
        {
            NeedShow = false;
        }
    }
}
