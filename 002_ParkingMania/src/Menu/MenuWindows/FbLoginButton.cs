/*
 * Shows the Facebook login state in a box sized by ButtonShape: a login button while no session is
 * open, an optional logout button while one is, and animated dots in their place while a login
 * runs. Login opens an FbLoginWindow; confirming there hides the button, starts the dots, sets the
 * sync state to InProgressLogin and starts a TaskLogin asking for the profile and friends
 * permissions. The wait ends either through the task's callback or through an
 * AuthenticationChanged event that finds the session no longer opening. Both paths lead to
 * _OnFbLoginCompleted, which stops the dots and redraws the buttons.
 */
using System;
using Ixrivan.Engine;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Services.Schedule;
using Microsoft.Xna.Framework;
using ParkingMania.Services;
using ParkingMania.Services.Facebook;
using ParkingMania.SocialNetwork.Platforms;

namespace ParkingMania.Menu.MenuWindows
{
    //================================================================================
    public sealed class FbLoginButton : Window, IDisposable
    {
        public FbLoginButton(bool isLogoutButtonEnabled, ButtonShape shape)
        {
            // The square shape gets the smaller font, both rectangles the larger one.
            _font = shape == ButtonShape.Square ? MenuPresets.Font18 : MenuPresets.Font25;
            // Any shape other than Square and RectangleShort gets the long rectangle size.
            Size = shape == ButtonShape.Square ? SQUARE_SIZE : (shape == ButtonShape.RectangleShort ? RECTANGLE_SHORT_SIZE : RECTANGLE_LONG_SIZE);
            // The buttons are built from Size and _font, so both must be set before this line.
            _loginButton = _CreateButton("fb_login");
            _loginButton.Clicked += _OnLoginButtonClicked;
            if (isLogoutButtonEnabled)
            {
                _logoutButton = _CreateButton("fb_logout");
                _logoutButton.Clicked += _OnLogoutButtonClicked;
            }
            _dotsLabel = new Label(_font, string.Empty);
            _dotsLabel.NormalTextColor = Color.White;
            AddChild(_dotsLabel);
            // The dots stay hidden until a login is waited for.
            _dotsLabel.Hide();
            FbManager.AuthenticationChanged += _OnFbSessionStateChanged;
            // Draws the buttons for the session state as it is at construction.
            _OnFbSessionStateChanged();
        }

        private static readonly Vector2 SQUARE_SIZE = new Vector2(220, 220);
        private static readonly Vector2 RECTANGLE_SHORT_SIZE = new Vector2(360, 140);
        private static readonly Vector2 RECTANGLE_LONG_SIZE = new Vector2(600, 140);
        private static readonly TimeSpan DOTS_INTERVAL = TimeSpan.FromSeconds(0.3);
        private const int MAX_DOTS_NUM = 3;
        /// <summary>
        /// A comma-separated list of read permissions passed to the login task.
        /// </summary>
        private const string READ_PERMISSIONS = "public_profile,user_friends";

        private SlicedButton _CreateButton(string text)
        {
            var button = new SlicedButton(MenuPresets.SlicedButtonName, MenuPresets.FacebookButtonNormalColor, MenuPresets.FacebookButtonPressedColor,
                                          Size, MenuPresets.SlicedButtonOffset, text, _font);
            button.HorizontalAlignment = HorizontalAlignment.Center;
            button.VerticalAlignment = VerticalAlignment.Center;
            button.NormalTextColor = Color.White;
            AddChild(button);
            return button;
        }

        #region IDisposable

        //========================================================================
        public void Dispose()
        {
            FbManager.AuthenticationChanged -= _OnFbSessionStateChanged;
            // Also stops the dots timer if a login was still being waited for.
            _HideDotsLabel();
        }
        //========================================================================

        #endregion

        //========================================================================
        /// <summary>
        /// The logout button is null when it is not enabled.
        /// </summary>
        private void ShowWindow(Window window)
        {
            if (window != null)
                window.Show();
        }
        //========================================================================
        private void HideWindow(Window window)
        {
            if (window != null)
                window.Hide();
        }
        //========================================================================
        /// <summary>
        /// Logged in, the game syncs with Facebook.
        /// </summary>
        private void _OnFbLoginTaskCompleted(TaskFacebookResult result)
        {
            // On success the unlocked achievements are published; on failure the sync state
            // becomes Fail.
            if (result.IsSuccess)
                FacebookPublish.PublishUnlockedAchievements();
            else
                FbManager.SyncState = FbSyncState.Fail;
            // Both outcomes end the wait the same way.
            _OnFbLoginCompleted();
        }
        //========================================================================
        private void _OnFbLoginCompleted()
        {
            // The flag is cleared first; otherwise _OnFbSessionStateChanged would see a wait with
            // no session opening and call back into this method.
            _isWaitingForLoginCompletion = false;
            _HideDotsLabel();
            _OnFbSessionStateChanged();
        }
        //========================================================================
        /// <summary>
        /// Shows the login button while no session is open, the logout button while one is; the
        /// dots stand in their place while a login is waited for.
        /// </summary>
        private void _OnFbSessionStateChanged()
        {
            var facebook = FbManager.Facebook;
            // A change during a wait with no session still opening means the login has ended, so
            // the wait is closed here as well as by the task's callback; running both paths only
            // clears, hides and redraws again.
            if (_isWaitingForLoginCompletion && !facebook.IsActiveSessionOpening)
            {
                _OnFbLoginCompleted();
                return;
            }
            var isOpen = facebook.IsActiveSessionOpen;
            // While waiting both buttons are hidden; otherwise login shows for a closed session
            // and logout for an open one.
            if (!_isWaitingForLoginCompletion && !isOpen)
                ShowWindow(_loginButton);
            else
                HideWindow(_loginButton);
            if (!_isWaitingForLoginCompletion && isOpen)
                ShowWindow(_logoutButton);
            else
                HideWindow(_logoutButton);
        }
        //========================================================================
        private void _ShowDotsLabel()
        {
            // The count restarts at 0, so the first frame shows no dots.
            _dotsNum = 0;
            _UpdateDotsLabel();
            _dotsLabel.Show();
            // Repeats every 0.3 s; the entry is kept so _HideDotsLabel can unschedule it.
            _timer = GE.SchedulerService.AddLooped(DOTS_INTERVAL, 0, _UpdateDotsLabel);
        }
        //========================================================================
        private void _HideDotsLabel()
        {
            if (_timer != null)
            {
                // Unscheduled and cleared so a later login can start a fresh loop.
                _timer.Unschedule();
                _timer = null;
            }
            _dotsLabel.Hide();
        }
        //========================================================================
        private void _OnLoginButtonClicked(Window window)
        {
            _fbLoginWindow = new FbLoginWindow();
            _fbLoginWindow.OnLoginButtonClicked += _FbLoginWindow_OnLoginButtonClicked;
            LayoutManager.Instance.AddWindow(_fbLoginWindow);
        }
        //========================================================================
        private void _FbLoginWindow_OnLoginButtonClicked()
        {
            // Unsubscribed before closing so this login window cannot start a second login.
            _fbLoginWindow.OnLoginButtonClicked -= _FbLoginWindow_OnLoginButtonClicked;
            _fbLoginWindow.Close();
            _fbLoginWindow = null;
            // Marks the wait before the login starts, so a session change during the login is read
            // as its end.
            _isWaitingForLoginCompletion = true;
            HideWindow(_loginButton);
            _ShowDotsLabel();
            FbManager.SyncState = FbSyncState.InProgressLogin;
            // The task reports back through _OnFbLoginTaskCompleted.
            new TaskLogin(true, READ_PERMISSIONS, _OnFbLoginTaskCompleted).StartAsync();
        }
        //========================================================================
        private void _OnLogoutButtonClicked(Window window)
        {
            // This handler calls no redraw of its own.
            FbManager.Facebook.CloseActiveSessionAndClearTokenInformation();
        }
        //========================================================================
        private void _UpdateDotsLabel()
        {
            _dotsLabel.Text = new string('.', _dotsNum);
            _dotsLabel.PlaceInCenterOfParent();
            // With MAX_DOTS_NUM 3 the count wraps at 4, so the label goes "", ".", "..", "..." and
            // starts again.
            _dotsNum = (_dotsNum + 1) % (MAX_DOTS_NUM + 1);
        }
        //========================================================================

        public enum ButtonShape
        {
            Square,
            RectangleShort,
            RectangleLong,
        }

        private string _font = null;
        private bool _isWaitingForLoginCompletion = false;
        private ButtonBase _loginButton;
        private ButtonBase _logoutButton;
        private Label _dotsLabel;
        private FbLoginWindow _fbLoginWindow;
        private int _dotsNum = 0;
        private ScheduleEntry _timer;
    }
    //================================================================================
}
