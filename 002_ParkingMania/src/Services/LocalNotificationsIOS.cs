/*
 * Local notifications on iOS. Init subscribes to the AppDelegate's settings and notification
 * events and Destroy unsubscribes; both are guarded so they act only once per state. Permission is
 * read from the current user notification settings. RequestPermission asks iOS only when no type
 * is allowed and otherwise reports NotAuthorized at once; iOS answers through
 * _OnUserNotificationSettingsRegistered, which raises the permission change. Schedule keeps one
 * pending notification by cancelling all others first, and a received notification's data string
 * is raised as an event.
 */
using System;
using System.Collections.Generic;

using Foundation;
using UIKit;
using ParkingMania_iOS;

namespace ParkingMania.Services
{
    class LocalNotificationsIOS : ILocalNotifications
    {
        /// <summary>
        /// Guards Init and Destroy so handlers are never added or removed twice.
        /// </summary>
        bool _isInited;
        List<UILocalNotification> _pendingNotifications;

        /// <summary>
        /// User may disallow notifications, but the app still can schedule local notifications.
        /// User may manually turn on/off notifications for the app on the Notification Center page 
        /// in the device Settings app
        /// </summary>
        static UIUserNotificationType AllNotifTypes = UIUserNotificationType.Alert |
                          UIUserNotificationType.Badge | UIUserNotificationType.Sound;

        /// <summary>
        /// Most limited <see cref="UIUserNotificationType"/>  - no notification related facility will be used.
        /// The app still can schedule notifications, but in practice there will be no such notifications :-)
        /// </summary>
        static UIUserNotificationType MinNotifTypes = UIUserNotificationType.None;

        public LocalNotificationsIOS()
        {           
            _pendingNotifications = new List<UILocalNotification>();
        }

        public override void Init()
        {
            if (_isInited)
                return;

            // The cast needs the application delegate to be AppDelegate, which Main registers.
            AppDelegate appDelegate = (AppDelegate)UIApplication.SharedApplication.Delegate;
            appDelegate.UserNotificationSettingsRegistered += _OnUserNotificationSettingsRegistered;
            appDelegate.LocalNotificationReceived += _OnLocalNotificationReceived;


            _isInited = true;
        }

        public override void Destroy()
        {
            if (!_isInited)
                return;

            AppDelegate appDelegate = (AppDelegate)UIApplication.SharedApplication.Delegate;
            appDelegate.UserNotificationSettingsRegistered -= _OnUserNotificationSettingsRegistered;
            appDelegate.LocalNotificationReceived -= _OnLocalNotificationReceived;

            _isInited = false;
        }

        /// <summary>
        /// NotAuthorized until the user allowed some notification; asking again shows nothing to
        /// the user after that.
        /// </summary>
        LocalNotificationStatus _Status
        {
            get
            {
                var types = UIApplication.SharedApplication.CurrentUserNotificationSettings.Types;
                // Any allowed type counts as IsSupported, even when not all of alert, badge and
                // sound are allowed.
                return types == UIUserNotificationType.None ? LocalNotificationStatus.NotAuthorized : LocalNotificationStatus.IsSupported;
            }
        }

        public override bool HasPermission()
        {
            // All three of alert, badge and sound are required; alert and sound alone, for
            // example, give false.
            return (UIApplication.SharedApplication.CurrentUserNotificationSettings.Types & AllNotifTypes) == AllNotifTypes;
        }

        void RequestCompleted(LocalNotificationStatus status)
        {
            // Only IsSupported counts as granted; NotAuthorized and AutomaticSyncDisabled both
            // report false.
            RaisePermissionChanged(status == LocalNotificationStatus.IsSupported);
        }

        void Notified(string eventData)
        {
            RaiseLocalNotificationReceived(eventData);
        }

        public override void RequestPermission()
        {
            //IsSupported, NotAuthorized, AutomaticSyncDisabled
            switch (_Status)
            {
                // When nothing is allowed, the app registers for all three types, and iOS answers
                // later through DidRegisterUserNotificationSettings.
                case LocalNotificationStatus.NotAuthorized:
                    {
                        var currentSettings = UIApplication.SharedApplication.CurrentUserNotificationSettings;
                        var requestedTypes = currentSettings.Types | AllNotifTypes;
                        requestedTypes &= ~UIUserNotificationType.None;

                        var settings = UIUserNotificationSettings.GetSettingsForTypes(requestedTypes, null);
                        UIApplication.SharedApplication.RegisterUserNotificationSettings(settings);
                        break;
                    }
                // With some type already allowed, iOS is not asked, and the answer is reported at
                // once as not granted.
                case LocalNotificationStatus.IsSupported:
                    {
                        // Notification settings registered at the iOS level but the user configured the app not to use them
                        RequestCompleted(LocalNotificationStatus.NotAuthorized);
                        break;
                    }
            }
        }

        public override void Schedule(string text, int secondsSinceNow, string eventData)
        {
            // The fire time is now plus secondsSinceNow in local time; 86400 fires one day from
            // now.
            var date = DateTime.SpecifyKind(DateTime.Now.AddSeconds(secondsSinceNow), DateTimeKind.Local);

            // eventData is stored under the key "data", and _OnLocalNotificationReceived reads it
            // back as the first UserInfo value.
            UILocalNotification localNotification = new UILocalNotification()
            {
                FireDate = (NSDate)date,
                TimeZone = NSTimeZone.LocalTimeZone,
                AlertAction = "Ok",
                AlertBody = text,
                HasAction = true,
                ApplicationIconBadgeNumber = 1,
                SoundName = UILocalNotification.DefaultSoundName,
                UserInfo = NSDictionary.FromObjectAndKey(new NSString(eventData), new NSString("data"))
            };

            // Only user who enabled notifications in iOS system setting will see notification alert,
            // others users just won't see them           
            UIApplication.SharedApplication.CancelAllLocalNotifications();
            // All earlier notifications have just been cancelled, so at most one notification is
            // pending after this call.
            UIApplication.SharedApplication.ScheduleLocalNotification(localNotification);
        }

        public override void EraseAll()
        {
            // Clears the badge that Schedule sets to 1 as well as every pending notification.
            UIApplication.SharedApplication.ApplicationIconBadgeNumber = 0;
            UIApplication.SharedApplication.CancelAllLocalNotifications();
        }

        void _OnLocalNotificationReceived(UILocalNotification notification)
        {
            // The first UserInfo value is the eventData that Schedule stored.
            Notified(notification.UserInfo.Values[0].ToString());
        }

        void _OnUserNotificationSettingsRegistered(UIUserNotificationSettings settings)
        {
            // Traces: alert, badge and sound together give IsSupported, reported as granted; alert
            // alone gives NotAuthorized; nothing allowed gives AutomaticSyncDisabled. The last two
            // both report not granted.
            if ((settings.Types & AllNotifTypes) != UIUserNotificationType.None)
            {
                if ((settings.Types & AllNotifTypes) == AllNotifTypes)
                {
                    // User allowed everything
                    RequestCompleted(LocalNotificationStatus.IsSupported);
                }
                else
                {
                    // User didn't allow something
                    RequestCompleted(LocalNotificationStatus.NotAuthorized);
                }
            }
            else
            {
                // User didn't allow at all
                RequestCompleted(LocalNotificationStatus.AutomaticSyncDisabled);
            }
        }
    }
}
