/*
 * Registered under the name AppDelegate that Main passes to UIApplication.Main. Once launching
 * finishes, it keeps the launch options and creates and runs the game. Callbacks for local
 * notifications and notification settings are passed on through events that LocalNotificationsIOS
 * subscribes to, and Window holds the app's window.
 */
using System;
using Foundation;
using UIKit;
using ParkingMania;

namespace ParkingMania_iOS
{
    [Register("AppDelegate")]
    public class AppDelegate : UIApplicationDelegate
    {
        ParkingManiaGame _game;

        public AppDelegate()
        {
        }

        public NSDictionary LaunchOptions { get; private set; }

        public override bool FinishedLaunching(UIApplication application, NSDictionary launchOptions)
        {
            LaunchOptions = launchOptions;
            CreateAndRunGame();
            return true;
        }

        void CreateAndRunGame()
        {
            _game = new ParkingManiaGame();
            _game.Run();
        }

        public override void OnActivated(UIApplication application)
        {
        }

        public override void OnResignActivation(UIApplication application)
        {
        }

        /// <summary>
        /// Each event starts with an empty handler, so raising it needs no null check.
        /// </summary>
        public event Action<UILocalNotification> LocalNotificationReceived = delegate { };

        public override void ReceivedLocalNotification(UIApplication application, UILocalNotification notification)
        {
            LocalNotificationReceived(notification);
        }

        public event Action<UIUserNotificationSettings> UserNotificationSettingsRegistered = delegate { };

        public override void DidRegisterUserNotificationSettings(UIApplication application, UIUserNotificationSettings notificationSettings)
        {
            UserNotificationSettingsRegistered(notificationSettings);
        }

        public override UIWindow Window { get; set; }
    }
}
