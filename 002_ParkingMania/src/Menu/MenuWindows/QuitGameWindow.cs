/*
 * A yes/no caution built from the "quit_caution" key, which the main menu shows on Back. While it
 * shows, PopTheOffer is hidden; it is restored on hide only if it had been visible.
 */
using Ixrivan.Engine.Animation;
using Ixrivan.Engine.Gui;
using ParkingMania.Platform;
using Microsoft.Xna.Framework;
using ParkingMania.Gui;

namespace ParkingMania.Menu.MenuWindows
{
    public class QuitGameWindow : YesNoMenuWindowWithCaution
    {
        public QuitGameWindow()
            : base("quit_caution", "QuitGameWindow")
        {
            Shown += _OnShown;
            Hidden += _OnHidden;
        }

        private bool _popTheOfferWasVisible;

        private void _OnShown(Window window)
        {
            _popTheOfferWasVisible = PlatformServices.PopTheOffer.IsVisible;
            if (_popTheOfferWasVisible)
                PlatformServices.PopTheOffer.Hide();
        }

        private void _OnHidden(Window window)
        {
            if (_popTheOfferWasVisible)
                PlatformServices.PopTheOffer.Show();
        }
    }
}
