// Stand-in for Xamarin.iOS's UIKit (and the CGImage of CoreGraphics): only the members the game
// calls. UIApplication.Main plays the host's part on the desktop: it creates the registered
// application delegate and calls its FinishedLaunching, which runs the game until its window
// closes. As the user it grants the notifications the game asks for, and it delivers a local
// notification to the application delegate when it fires while the game runs. Screens presented
// over the game (share sheet, alerts) are written to the error output and closed at once.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using CoreGraphics;
using Foundation;

namespace UIKit
{
    public class UIApplication : NSObject
    {
        public static UIApplication SharedApplication { get; private set; }

        public UIApplicationDelegate Delegate { get; private set; }

        /// <summary>
        /// UIKit's check of calls from other threads; nothing on the desktop checks them.
        /// </summary>
        public static bool CheckForIllegalCrossThreadCalls { get; set; }

        public static NSString DidEnterBackgroundNotification { get; } = new NSString("UIApplicationDidEnterBackgroundNotification");

        readonly List<UILocalNotification> _scheduled = new List<UILocalNotification>();

        /// <summary>
        /// The window showing the game.
        /// </summary>
        public UIWindow KeyWindow { get; } = new UIWindow { RootViewController = new UIViewController() };

        public UIUserNotificationSettings CurrentUserNotificationSettings { get; private set; } = UIUserNotificationSettings.GetSettingsForTypes(UIUserNotificationType.None, null);

        public void RegisterUserNotificationSettings(UIUserNotificationSettings settings)
        {
            CurrentUserNotificationSettings = settings;
            MainThread.Post(() => Delegate.DidRegisterUserNotificationSettings(this, settings));
        }

        public int ApplicationIconBadgeNumber { get; set; }

        public void ScheduleLocalNotification(UILocalNotification notification)
        {
            lock (_scheduled)
                _scheduled.Add(notification);
            var delay = (DateTime)notification.FireDate - DateTime.UtcNow;
            if (delay.TotalMilliseconds < int.MaxValue)
                Task.Delay(delay < TimeSpan.Zero ? TimeSpan.Zero : delay).ContinueWith(_ => MainThread.Post(() => _Fire(notification)));
        }

        public void CancelAllLocalNotifications()
        {
            lock (_scheduled)
                _scheduled.Clear();
        }

        void _Fire(UILocalNotification notification)
        {
            lock (_scheduled)
            {
                if (!_scheduled.Remove(notification))
                    return;
            }
            ApplicationIconBadgeNumber = notification.ApplicationIconBadgeNumber;
            Delegate.ReceivedLocalNotification(this, notification);
        }

        /// <summary>
        /// The desktop opens no other application: the URL is written to the error output.
        /// </summary>
        public bool OpenUrl(NSUrl url)
        {
            Console.Error.WriteLine("[open url] " + url);
            return true;
        }

        public static void Main(string[] args, string principalClassName, string delegateClassName)
        {
            MainThread.Thread = Thread.CurrentThread;
            Type delegateType = AppDomain.CurrentDomain.GetAssemblies()
                .Prepend(Assembly.GetEntryAssembly())
                .Where(a => a != null)
                .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } })
                .First(t => t.GetCustomAttribute<RegisterAttribute>()?.Name == delegateClassName);
            SharedApplication = new UIApplication();
            SharedApplication.Delegate = (UIApplicationDelegate)Activator.CreateInstance(delegateType);
            SharedApplication.Delegate.FinishedLaunching(SharedApplication, null);
        }
    }

    public class UIApplicationDelegate : NSObject
    {
        public virtual bool FinishedLaunching(UIApplication application, NSDictionary launchOptions) { return true; }

        public virtual void OnActivated(UIApplication application) { }

        public virtual void OnResignActivation(UIApplication application) { }

        public virtual void ReceivedLocalNotification(UIApplication application, UILocalNotification notification) { }

        public virtual void DidRegisterUserNotificationSettings(UIApplication application, UIUserNotificationSettings notificationSettings) { }

        public virtual UIWindow Window { get; set; }
    }

    public class UIWindow : NSObject
    {
        public bool Hidden { get; set; }

        public UIViewController RootViewController { get; set; }
    }

    public class UIViewController : NSObject
    {
        public void PresentViewController(UIViewController viewController, bool animated, Action completionHandler)
        {
            viewController.OnPresented();
            completionHandler?.Invoke();
        }

        public void DismissViewController(bool animated, Action completionHandler)
        {
            completionHandler?.Invoke();
        }

        /// <summary>
        /// What the controller does once it is on screen; on the desktop nobody looks at it.
        /// </summary>
        internal virtual void OnPresented() { }
    }

    public static class UIActivityType
    {
        public static NSString AirDrop { get; } = new NSString("com.apple.UIKit.activity.AirDrop");
    }

    public delegate void UIActivityViewControllerCompletion(NSString activityType, bool completed);

    /// <summary>
    /// The share sheet. The desktop has nothing to share to: the items are written to the error
    /// output and the sheet closes with nothing shared.
    /// </summary>
    public class UIActivityViewController : UIViewController
    {
        readonly NSObject[] _activityItems;

        public UIActivityViewController(NSObject[] activityItems, NSObject[] applicationActivities)
        {
            _activityItems = activityItems;
        }

        public UIActivityViewControllerCompletion CompletionHandler { get; set; }

        public NSString[] ExcludedActivityTypes { get; set; }

        internal override void OnPresented()
        {
            Console.Error.WriteLine("[share] " + string.Join(" ", _activityItems.Select(i => i.ToString())));
            MainThread.Post(() =>
            {
                DismissViewController(true, null);
                CompletionHandler?.Invoke(null, false);
            });
        }
    }

    /// <summary>
    /// A PNG image.
    /// </summary>
    public class UIImage : NSObject
    {
        string _name;

        public CGImage CGImage { get; private set; }

        public static UIImage FromFile(string path)
        {
            return System.IO.File.Exists(path) ? new UIImage { _name = path, CGImage = new CGImage(System.IO.File.ReadAllBytes(path)) } : null;
        }

        public static UIImage FromImage(CGImage image)
        {
            return new UIImage { _name = "image", CGImage = image };
        }

        public NSData AsPNG()
        {
            return new NSData(CGImage.Png);
        }

        public override string ToString() { return _name; }
    }

    public class UILocalNotification : NSObject
    {
        public static string DefaultSoundName { get { return "UILocalNotificationDefaultSoundName"; } }

        public NSDate FireDate { get; set; }

        public NSTimeZone TimeZone { get; set; }

        public string AlertAction { get; set; }

        public string AlertBody { get; set; }

        public bool HasAction { get; set; }

        public int ApplicationIconBadgeNumber { get; set; }

        public string SoundName { get; set; }

        public NSDictionary UserInfo { get; set; }
    }

    [Flags]
    public enum UIUserNotificationType
    {
        None = 0,
        Badge = 1,
        Sound = 2,
        Alert = 4
    }

    public class UIUserNotificationSettings : NSObject
    {
        public UIUserNotificationType Types { get; private set; }

        public static UIUserNotificationSettings GetSettingsForTypes(UIUserNotificationType types, NSSet categories)
        {
            return new UIUserNotificationSettings { Types = types };
        }
    }

    public class UIButtonEventArgs : EventArgs
    {
        public UIButtonEventArgs(nint buttonIndex) { ButtonIndex = buttonIndex; }

        public nint ButtonIndex { get; }
    }

    /// <summary>
    /// With no one to tap it on the desktop, the alert is written to the error output and
    /// answered with its cancel button, as a player acknowledging it would.
    /// </summary>
    public class UIAlertView : NSObject
    {
        readonly string _title;
        readonly string _message;
        readonly string[] _buttons;

        public UIAlertView(string title, string message, object del, string cancelButtonTitle, params string[] otherButtons)
        {
            _title = title;
            _message = message;
            _buttons = new[] { cancelButtonTitle }.Concat(otherButtons ?? new string[0]).Where(b => b != null).ToArray();
        }

        public event EventHandler<UIButtonEventArgs> Clicked = delegate { };

        public nint ButtonsCount { get { return _buttons.Length; } }

        public string ButtonTitle(nint index) { return _buttons[index]; }

        public void Show()
        {
            Console.Error.WriteLine("[alert] " + _title + ": " + _message + " [" + string.Join("|", _buttons) + "]");
            Clicked(this, new UIButtonEventArgs(0));
        }
    }
}

namespace CoreGraphics
{
    public class CGImage : NSObject
    {
        internal CGImage(byte[] png) { Png = png; }

        internal byte[] Png { get; }
    }
}
