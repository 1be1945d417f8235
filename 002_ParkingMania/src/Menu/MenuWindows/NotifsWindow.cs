using Ixrivan.Engine.Animation;
using Ixrivan.Engine.Gui;
using ParkingMania.Animation;
using Microsoft.Xna.Framework;
using Ixrivan.Engine.Services.Notifications;
using Ixrivan.Engine.Services.Log;
using ParkingMania.Game.OptionsOffer;
using ParkingMania.Services.MonkeyAnalytics;
using Microsoft.Xna.Framework.Input;
using Ixrivan.Engine.Services;
using ParkingMania.Controls;
using ParkingMania.Services.LocalNotifications;

namespace ParkingMania.Menu.MenuWindows
{
    /// <summary>
    /// The notifications prompt, built on the shared yes/no caution dialog.
    /// </summary>
    public class NotifsWindow : YesNoMenuWindowWithCaution
    {


        private void _OnYesClicked(YesNoMenuWindowWithCaution window)
        {
            // The event records whether notifications are permitted at the moment Yes is clicked.
            _Analytics.SendEvent(new LocalNotificationsOptionMenuClicked(Service<LocalNotificationsService>.Instance.IsGranted));
        }


        /// <summary>
        /// Holds the offer's visibility from before this window was shown, so it can be restored
        /// when the window hides.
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
