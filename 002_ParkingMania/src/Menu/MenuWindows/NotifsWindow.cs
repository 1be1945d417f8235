/*
 * A yes/no caution shown before the notification permission is requested. While it is shown,
 * PopTheOffer is hidden, and it comes back on hide only if it had been visible before. Yes also
 * logs an event with the current permission state.
 */
using Ixrivan.Engine.Animation;
using Ixrivan.Engine.Gui;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Ixrivan.Engine.Services;
using Ixrivan.Engine.Services.Localization;
using ParkingMania.Platform;

namespace ParkingMania.Menu.MenuWindows
{
    public class NotifsWindow : YesNoMenuWindowWithCaution
    {
        public NotifsWindow()
            : base(LocalizationService.GetText("notifs_caution"), "NotifsWindow")
        {
            YesClicked += _OnYesClicked;
            Shown += _OnShown;
            Hidden += _OnHidden;
        }

        private void _OnYesClicked(YesNoMenuWindowWithCaution window)
        {
            // The IsGranted value is the permission at the moment of the click, as "True" or
            // "False". The request itself is made by the window's owner.
            PlatformServices.Fuse.RegisterEvent("LocalNotificationsOptionMenuClicked", "IsGranted", PlatformServices.LocalNotifications.HasPermission().ToString(), null);
        }


        /// <summary>
        /// Read at show time, so hiding restores the state from before.
        /// </summary>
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
