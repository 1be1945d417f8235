using Ixrivan.Engine.Animation;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Services.Log;
using Ixrivan.Engine.Utils;
using Microsoft.Xna.Framework;
using ParkingMania.Animation;
using ParkingMania.Controls;
using ParkingMania.Game.OptionsOffer;
using ParkingMania.Gui;
using ParkingMania.Services.MonkeyAnalytics;

namespace ParkingMania.Menu.MenuWindows
{
    /// <summary>
    /// The quit confirmation dialog, using the shared yes/no caution layout.
    /// </summary>
    public class QuitGameWindow : YesNoMenuWindowWithCaution
    {
        /// <summary>
        /// Remembers whether the offer was visible before this dialog appeared, so hiding the
        /// dialog can restore it.
        /// </summary>
        private bool _popTheOfferWasVisible;

        private void _OnShown(Window window)
        {
        }

        private void _OnHidden(Window window)
        {
        }
    }
}
