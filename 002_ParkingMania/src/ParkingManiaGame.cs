/*
 * Runs the game as a Microsoft.Xna.Framework Game on iOS. The constructor asks for a 1024x768
 * landscape back buffer and records the instance. Initialize then starts the engine (GE), derives
 * screen and menu scale from the back buffer the device really gave, loads the application
 * preferences and shows the menu controller. Each Update turns the mouse's left button into touch
 * events for the UI system before the components update. Each Draw clears to the loading color,
 * lets the components draw and then renders the engine's scenes. On exit the application state is
 * saved and a reminder is scheduled, and exceptions of unobserved tasks are logged rather than
 * left to escalate.
 */
using System;
using System.Security.Permissions;

using Foundation;
using StoreKit;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

using ICSharpCode.SharpZipLib.GZip;
using ICSharpCode.SharpZipLib.Tar;
using Ixrivan.Engine;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Services;
using Ixrivan.Engine.Services.Input;
using Ixrivan.Engine.Services.Localization;
using ParkingMania.Services;
using UIKit;
using System.Threading.Tasks;
using ParkingMania.Services.Store;
using ParkingMania.Services.Facebook;
using ParkingMania.Services.Leaderboards;
using ParkingMania.Services.Friends;
using ParkingMania.Menu.MenuWindows;
using ParkingMania_iOS;

namespace ParkingMania
{
    public class ParkingManiaGame : Game
    {
        private readonly GraphicsDeviceManager _graphics;

        public ParkingManiaGame()
        {
            _graphics = new GraphicsDeviceManager(this);
            // IsLandscape is a constant true, so only the two landscape orientations are ever
            // allowed.
            _graphics.SupportedOrientations = IsLandscape ? DisplayOrientation.LandscapeLeft | DisplayOrientation.LandscapeRight : DisplayOrientation.Portrait;
            // The width and height here are only a preference; RecalcAndApplyPlatformPreferences
            // later reads the back buffer size the device actually gives.
            _graphics.PreferredBackBufferWidth = GameBaseWidth;
            _graphics.PreferredBackBufferHeight = GameBaseHeight;
            Content.RootDirectory = "Content";
            IsMouseVisible = true;
            // Set in the constructor, so code reaching ParkingManiaGame.Instance (such as the
            // sharer's screenshot) finds this game once it is built; building a second game would
            // replace it.
            Instance = this;
        }

        public static ParkingManiaGame Instance { get; private set; }

        //Don't ask me why but landscape means portrait AND portrait means landscape
        private const bool IsLandscape = true;
        /// <summary>
        /// Refreshed at the start of both Update and Draw, so it holds the timing of the frame step
        /// in progress; it is null before the first of them runs.
        /// </summary>
        public GameTime GameTime { get; private set; }

        // constants for non-scaling layouts
        private const int MaxNonScaleWidth = 1280;
        private const int MaxNonScaleHeight = 800;
        /// <summary>
        /// The minimum non-scaling sizes, doubled, become the menu layout size in
        /// RecalcAndApplyPlatformPreferences.
        /// </summary>
        public const int MinNonScaleWidth = 960;
        public const int MinNonScaleHeight = 640;

        /// <summary>
        /// 24 * 60 * 60 = 86400 seconds, one day: the delay of the notification that OnExiting
        /// schedules.
        /// </summary>
        private const int REWARDS_NOTIFICATION_DELAY_S = 24 * 60 * 60;

        // constants used before 1024x768 LUI
        private const int GameBaseWidth = 1024;
        private const int GameBaseHeight = 768;
        // iPad main screen 1024 x 768, physical width approx 7.75 inch, logical width = 7.75 * 163 = approx 1263.
        // logical height = 7.75 * (1024/768) * 163 = approx 1684
        private const int GameBaseDpi = 163;

        protected override void Dispose(bool disposing)
        {
            // Unsubscribed first so the static TaskScheduler event no longer refers to this game.
            // The engine is disposed only on explicit disposal, and only while it still belongs to
            // this game.
            TaskScheduler.UnobservedTaskException -= _OnTaskSchedulerUnobservedTaskException;
            if (disposing && GE.Game == this)
                GE.Dispose();
            base.Dispose(disposing);
        }
                
        /// <summary>
        /// The screen is the back buffer; the menus, laid out at twice the smallest non-scaling
        /// layout, are scaled to fit it.
        /// </summary>
        public void RecalcAndApplyPlatformPreferences()
        {
            var presentation = GraphicsDevice.PresentationParameters;
            PlatformPreferences.ScreenWidth = presentation.BackBufferWidth;
            PlatformPreferences.ScreenHeight = presentation.BackBufferHeight;
            // ScreenScale follows the width alone: a 2048-pixel-wide back buffer gives 2048 / 1024
            // = 2.
            PlatformPreferences.ScreenScale = (float)presentation.BackBufferWidth / GameBaseWidth;
            PlatformPreferences.RealDeviceWidth = presentation.BackBufferWidth;
            PlatformPreferences.RealDeviceHeight = presentation.BackBufferHeight;
            // The dpi is the fixed base value, not one read from the device.
            PlatformPreferences.RealDeviceDpi = GameBaseDpi;
            PlatformPreferences.MenuWidth = MinNonScaleWidth * 2;
            PlatformPreferences.MenuHeight = MinNonScaleHeight * 2;
            // The menu layout of 1920x1280 fits the screen by the smaller ratio, so it is never
            // cropped. For example, 2048x1536 gives min(2048/1920, 1536/1280) = min(1.067, 1.2) =
            // 1.067.
            PlatformPreferences.MenuScale = Math.Min((float)PlatformPreferences.ScreenWidth / PlatformPreferences.MenuWidth, (float)PlatformPreferences.ScreenHeight / PlatformPreferences.MenuHeight);
        }                
                

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            _logger = LoggerFactory.CreateLogger(typeof(ParkingManiaGame));
            // Subscribed before the engine and application start, so exceptions of any tasks they
            // leave unobserved are logged too; Dispose removes the handler.
            TaskScheduler.UnobservedTaskException += _OnTaskSchedulerUnobservedTaskException;
            GE.Initialize(this);
            // Runs after GE.Initialize and reads the GraphicsDevice's back buffer, so the device
            // must already exist.
            RecalcAndApplyPlatformPreferences();
            ParkingMania.States.MapMenu.PMApplication.Init();
            // The locale and the sound switch come from preferences that PMApplication.Init
            // loaded, so they must follow it. The sound check is a lambda, so it reads the
            // preference on every call and picks up later changes.
            GE.LocalizationService.Locale = ParkingMania.States.MapMenu.PMApplication.Preferences.Locale;
            GE.Sound.IsSoundEnabled = () => ParkingMania.States.MapMenu.PMApplication.Preferences.SoundsEnabled;
            base.Initialize();
            // The menu controller is set only after base.Initialize has initialized the
            // components.
            ReloadMenuController();
        }

        ILogger _logger;        

        /// <summary>
        /// Shows the main menu: a new menu controller becomes the current controller.
        /// </summary>
        public void ReloadMenuController()
        {
            GE.ControllerService.Current = new ParkingMania.States.SingleGameController();
        }

        /// <summary>
        /// Id of the touch the mouse's left button makes.
        /// </summary>
        private const int MOUSE_TOUCH_ID = 1;
        /// <summary>
        /// The button state and GUI position from the previous Update; comparing them with the
        /// current ones tells a press, a move and a release apart.
        /// </summary>
        private bool _isMousePressed;
        private Vector2 _mouseLocation;

        /// <summary>
        /// The mouse is the touch: the left button's press, moves while held and release go to
        /// the UI system at the point of the menus under the pointer.
        /// </summary>
        private void _InjectMouseTouch()
        {
            var mouse = Mouse.GetState();
            var isPressed = mouse.LeftButton == Microsoft.Xna.Framework.Input.ButtonState.Pressed;
            // The position is converted to GUI coordinates before the comparison, so moves are
            // measured in menu space.
            var location = GE.UiSystem.ScreenToGui(new Vector2(mouse.X, mouse.Y));
            // Traces: released then pressed sends Pressed; still pressed at a new point sends
            // Moved; pressed then released sends Released at the release point; pressed with no
            // move, or released with no change, sends nothing.
            if (isPressed && !_isMousePressed)
                GE.UiSystem.InjectTouch(MOUSE_TOUCH_ID, TouchState.Pressed, location);
            else if (isPressed && location != _mouseLocation)
                GE.UiSystem.InjectTouch(MOUSE_TOUCH_ID, TouchState.Moved, location);
            else if (!isPressed && _isMousePressed)
                GE.UiSystem.InjectTouch(MOUSE_TOUCH_ID, TouchState.Released, location);
            _isMousePressed = isPressed;
            _mouseLocation = location;
        }

        bool _isInUpdate;
        /// <summary>
        /// Set in OnExiting and on the exit button of an error alert; once it is set, no further
        /// error alert is shown.
        /// </summary>
        bool _isExiting;

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            GameTime = gameTime;
            // Touches are injected before base.Update, so the components see this frame's input.
            _InjectMouseTouch();
            base.Update(gameTime);
        }

        void _ShowExceptionMessage(Exception e, string message, bool willExit)
        {
            if (_isExiting)
            {
                return;
            }

            // The alert is built and shown on the main thread, as UIKit requires.
            this.InvokeOnMainThread(() =>
            {
                var btnTitle = willExit ? "Exit" : LocalizationService.GetText("Ok");
                var alert = new UIAlertView("Error", message, null, btnTitle);

                // OK button
                alert.Clicked += (a, b) =>
                {
                    // Only an alert that will exit ends the app: the window is hidden and
                    // released, then the exception is rethrown from the click handler. An OK alert
                    // only closes.
                    if (willExit)
                    {
                        _isExiting = true;
                        // get UIApplication instance
                        UIApplication app = UIKit.UIApplication.SharedApplication;
                        // get the applications AppDelegate class
                        AppDelegate del = (AppDelegate)app.Delegate;
                        // get UIWindow instance and hide it
                        del.Window.Hidden = true;
                        // dispose the window
                        del.Window.Dispose();

                        // set to null, don't know if this is really important or not, but cleaning up pointers never hurts
                        del.Window = null;
                        // crash!
                        throw e;

                    }
                };
                alert.Show();
            }); 
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            GameTime = gameTime;
            // The loading background color shows wherever nothing else draws.
            GraphicsDevice.Clear(MenuPresets.LoadingBkgColor);
            base.Draw(gameTime);
            // The scenes are drawn over the components' drawing, the GUI last.
            GE.RenderService.Render();
        }        


        protected override void OnExiting(object sender, ExitingEventArgs args)
        {
            _isExiting = true;
            // The state is saved before the notification is scheduled and before base.OnExiting
            // runs.
            ParkingMania.States.MapMenu.PMApplication.Save("exit");
            // A player who allows notifications is told a day later that new rewards wait.
            if (ParkingMania.Platform.PlatformServices.LocalNotifications.HasPermission())
                ParkingMania.Platform.PlatformServices.LocalNotifications.Schedule(LocalizationService.GetText("notif_rewards"), REWARDS_NOTIFICATION_DELAY_S, "rewards");
            base.OnExiting(sender, args);
        }

        void _OnTaskSchedulerUnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
        {
            // Marking the exception observed makes the runtime treat it as handled.
            e.SetObserved();

            Exception ex = e.Exception;
            // Nested AggregateExceptions are unwrapped through InnerException, their first inner
            // exception, so only that one is logged and any others in the aggregate are not.
            while (ex is AggregateException)
            {
                ex = ex.InnerException;
            }
            _logger.Log("[IOS] Unobserved task exception: " + ex.ToString());
        }
    }
}
