/*
 * A full-screen panel that lists the social log-ins that are available and, with Game Center, its
 * achievements and leaderboards buttons. Unlike the modal dialogs it is a plain Window: it closes
 * itself by hiding, releasing the modal and raising WindowClosed. Its owner then disposes it to
 * release the login buttons. OpenGameCenter is also used by the main menu to reach Game Center,
 * signing the player in first when needed.
 */
using System;
using System.Collections.Generic;
using Ixrivan.Engine;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using ParkingMania.Gui;
using ParkingMania.SocialNetwork.Platforms;
using ParkingMania.Platform;
using ParkingMania.Services;
using ParkingMania.Services.Leaderboards;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ParkingMania.Menu.MenuWindows
{
	public class SocialWindow : Window, IGuiMenu, IDisposable, IBackKeyHandler
    {
        /// <summary>
        /// An empty default delegate, so _Close can raise the event without a null check.
        /// </summary>
        public event Action<SocialWindow> WindowClosed = delegate {};
        
        private static readonly Vector2 PLATE_SIZE = new Vector2(1200, 800);
        private static readonly Vector2 CLOSE_BUTTON_SIZE = new Vector2(420, 150);
        private const float BKG_ALPHA = 0.6f;

        /// <summary>
        /// The panel covers the menu space: a plate with the title, the log in and out buttons of
        /// the networks there are, Game Center's achievements and leaderboards and the close
        /// button, over a darkened menu.
        /// </summary>
        public SocialWindow()
            : base("SocialWindow")
        {
            Size = new Vector2(PlatformPreferences.MenuWidth, PlatformPreferences.MenuHeight);
            IsHandlingInput = true;
            var bkg = new UiRectangle("bkg");
            bkg.Color = Color.Black;
            bkg.Alpha = BKG_ALPHA;
            bkg.Size = Size;
            AddChild(bkg);

            _plate = new SlicedImage(MenuPresets.SlicedButtonName, PLATE_SIZE, MenuPresets.SlicedButtonOffset, MenuPresets.FacebookPanelConnectBackColor);
            _plate.Size = PLATE_SIZE;
            AddChild(_plate);
            _plate.PlaceInCenterOfParent();

            var title = new Label(MenuPresets.Font28, "social");
            title.NormalTextColor = Color.White;
            _plate.AddChild(title);
            title.SetPosition(0, MenuPresets.ButtonsTitleOffset, WindowHAlign.Center, WindowVAlign.Top);

            // Buttons are stacked in this order; each available service adds one entry.
            _buttons = new List<Window>();
            if (FbManager.IsAvailable)
            {
                _fbLoginButton = new FbLoginButton(true, FbLoginButton.ButtonShape.RectangleLong);
                _buttons.Add(_fbLoginButton);
            }
            if (GoogleManager.IsAvailable)
            {
                _googlePlusLoginButton = new GooglePlusLoginButton(true, GooglePlusLoginButton.ButtonShape.RectangleLong);
                _buttons.Add(_googlePlusLoginButton);
            }
            if (ServicesAvailability.IsGameCenterAvailable)
            {
                var gameCenter = new Window("GameCenter");
                var achievements = _CreateGameCenterButton(gameCenter, "achievements", leaderboard => leaderboard.ShowAchievementsUI());
                var leaderboards = _CreateGameCenterButton(gameCenter, "leaderboards", leaderboard => leaderboard.ShowLeaderboardUI());
                // A button is as wide as its text where the text is wider.
                leaderboards.X = achievements.Right + MenuPresets.ButtonsTitleOffset;
                // The row is as wide as both buttons plus the gap between them, and one button
                // high.
                gameCenter.Size = new Vector2(leaderboards.Right, GAME_CENTER_BUTTON_SIZE.Y);
                _buttons.Add(gameCenter);
            }
            var y = title.Bottom + MenuPresets.ButtonsTitleOffset;
            foreach (var button in _buttons)
            {
                _plate.AddChild(button);
                button.SetPosition(0, y, WindowHAlign.Center, WindowVAlign.Top);
                // Each next entry starts one margin under the previous entry's bottom, centred on
                // the plate.
                y = button.Bottom + MenuPresets.ButtonsTitleOffset;
            }

            _closeButton = new SlicedButton(MenuPresets.SlicedButtonName, MenuPresets.BackButtonNormalColor, MenuPresets.BackButtonPressedColor,
                                            CLOSE_BUTTON_SIZE, MenuPresets.SlicedButtonOffset, "back", MenuPresets.Font28);
            _closeButton.HorizontalAlignment = HorizontalAlignment.Center;
            _closeButton.VerticalAlignment = VerticalAlignment.Center;
            _closeButton.NormalTextColor = Color.White;
            _closeButton.Clicked += _ => _Close();
            _plate.AddChild(_closeButton);
            _closeButton.SetPosition(0, MenuPresets.ButtonsTitleOffset, WindowHAlign.Center, WindowVAlign.Bottom);
        }

        private static readonly Vector2 GAME_CENTER_BUTTON_SIZE = new Vector2(300, 140);

        /// <summary>
        /// A button of Game Center's screens; the player signs in first where needed.
        /// </summary>
        private static SlicedButton _CreateGameCenterButton(Window row, string text, Action<ILeaderboard> show)
        {
            var button = new SlicedButton(MenuPresets.SlicedButtonName, MenuPresets.ControlsButtonNormalColor, MenuPresets.ControlsButtonPressedColor,
                                          GAME_CENTER_BUTTON_SIZE, MenuPresets.SlicedButtonOffset, text, MenuPresets.Font25);
            button.HorizontalAlignment = HorizontalAlignment.Center;
            button.VerticalAlignment = VerticalAlignment.Center;
            button.NormalTextColor = Color.White;
            button.Clicked += _ => OpenGameCenter(show);
            row.AddChild(button);
            return button;
        }

        /// <summary>
        /// Shows a screen of Game Center; a player not signed in signs in first, and the screen
        /// opens once the sign-in has succeeded.
        /// </summary>
        internal static void OpenGameCenter(Action<ILeaderboard> show)
        {
            var gameCenter = PlatformServices.GameCenter;
            if (gameCenter.IsAuthenticated)
            {
                show(gameCenter);
                return;
            }
            // Declared as null first so the lambda can refer to itself and unsubscribe.
            Action<LBError> signedIn = null;
            signedIn = error =>
            {
                // Removed on the first authentication change, whether the sign-in succeeded or
                // not. After a failed sign-in nothing is shown, and a later click asks again.
                gameCenter.AuthenticationChanged -= signedIn;
                if (gameCenter.IsAuthenticated)
                    show(gameCenter);
            };
            gameCenter.AuthenticationChanged += signedIn;
            gameCenter.AuthenticateWithUI();
        }

        /// <summary>
        /// Takes the panel off the screen and raises WindowClosed.
        /// </summary>
        private void _Close()
        {
            // A panel without a parent is not on screen, so nothing is hidden and WindowClosed is
            // not raised.
            if (Parent == null)
                return;
            Hide();
            GE.UiSystem.HideModal(this);
            WindowClosed(this);
        }

        public bool OnBackKeyPressed()
        {
            _Close();
            // Back is always consumed here, whether or not the panel was on screen.
            return true;
        }

        public static bool IsAvailable
        {
            get
            {
                // Either network makes the panel available; Game Center alone does not.
                return GoogleManager.IsAvailable || FbManager.IsAvailable;
            }
        }

        private SlicedImage _plate;
        private SlicedButton _closeButton;

        /// <summary>
        /// Only the login buttons that were created are disposed.
        /// </summary>
        public void Dispose()
        {
            if (_fbLoginButton != null)
                _fbLoginButton.Dispose();
            if (_googlePlusLoginButton != null)
                _googlePlusLoginButton.Dispose();
        }

        Window[][] IGuiMenu.GuiMenuItems
        {
            get { return null; }
        }

        Window IGuiMenuBase.GuiMenuItem { get { return null; } }
        private List<Window> _buttons;
        private GooglePlusLoginButton _googlePlusLoginButton;
        private FbLoginButton _fbLoginButton;
    }
}
