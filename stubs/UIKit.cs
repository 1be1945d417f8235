// Stand-in for Xamarin.iOS's UIKit: only the members the game calls. UIApplication.Main plays the
// host's part on the desktop: it creates the registered application delegate and calls its
// FinishedLaunching, which runs the game until its window closes.
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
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
    }

    public class UILocalNotification : NSObject
    {
    }

    public class UIUserNotificationSettings : NSObject
    {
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
