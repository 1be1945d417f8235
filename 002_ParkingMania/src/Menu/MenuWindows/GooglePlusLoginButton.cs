/*
 * Shows the Google sign-in state in a box sized by ButtonShape. _OnAuthenticationChanged reads
 * GoogleManager.InLoginFlow and IsAuthenticated: dots during the sign-in flow, the login button
 * when nobody is signed in, and the optional logout button when somebody is. It runs on each
 * AuthenticationChanged event and also right after SignIn and SignOut, so the buttons follow the
 * new state even when no event comes. The dots run on a looped scheduler entry that Dispose
 * unschedules.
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
    public sealed class GooglePlusLoginButton : Window, IDisposable
    {
        public GooglePlusLoginButton(bool isLogoutButtonEnabled, ButtonShape shape)
        {
            // The square shape gets the smaller font, both rectangles the larger one.
            _font = shape == ButtonShape.Square ? MenuPresets.Font18 : MenuPresets.Font25;
            // Any shape other than Square and RectangleShort gets the long rectangle size.
            Size = shape == ButtonShape.Square ? SQUARE_SIZE : (shape == ButtonShape.RectangleShort ? RECTANGLE_SHORT_SIZE : RECTANGLE_LONG_SIZE);
            // The buttons are built from Size and _font, so both must be set before this line.
            _loginButton = _CreateButton("google_login");
            _loginButton.Clicked += _OnLoginButtonClicked;
            if (isLogoutButtonEnabled)
            {
                _logoutButton = _CreateButton("google_logout");
                // The logout button exists only when it is enabled; ShowWindow and HideWindow skip
                // a null one.
                _logoutButton.Clicked += _OnLogoutButtonClicked;
            }
            _dotsLabel = new Label(_font, string.Empty);
            _dotsLabel.NormalTextColor = Color.White;
            AddChild(_dotsLabel);
            _dotsLabel.Hide();
            GoogleManager.AuthenticationChanged += _OnAuthenticationChanged;
            // Draws the buttons for the state as it is at construction.
            _OnAuthenticationChanged();
        }

        private static readonly Vector2 SQUARE_SIZE = new Vector2(220, 220);
        private static readonly Vector2 RECTANGLE_SHORT_SIZE = new Vector2(360, 140);
        private static readonly Vector2 RECTANGLE_LONG_SIZE = new Vector2(600, 140);
        private static readonly TimeSpan DOTS_INTERVAL = TimeSpan.FromSeconds(0.3);
        private const int MAX_DOTS_NUM = 3;

        private SlicedButton _CreateButton(string text)
        {
            var button = new SlicedButton(MenuPresets.SlicedButtonName, MenuPresets.LevelOpenButtonNormalColor, MenuPresets.LevelOpenButtonPressedColor,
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
            GoogleManager.AuthenticationChanged -= _OnAuthenticationChanged;
            _HideDotsLabel();
        }
        //========================================================================

        #endregion

        //========================================================================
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
        /// The dots stand in place of the buttons while the sign-in goes on; then the login
        /// button shows while nobody is signed in, the logout button while somebody is.
        /// </summary>
        private void _OnAuthenticationChanged()
        {
            var isInLoginFlow = GoogleManager.InLoginFlow;
            // The timer doubles as the flag that the dots are running, so a second event during
            // the flow neither restarts the count nor schedules a second loop.
            if (isInLoginFlow && _timer == null)
                _ShowDotsLabel();
            else if (!isInLoginFlow)
                _HideDotsLabel();
            var isAuthenticated = GoogleManager.IsAuthenticated;
            // During the flow both buttons are hidden; otherwise login shows when nobody is signed
            // in and logout when somebody is.
            if (!isInLoginFlow && !isAuthenticated)
                ShowWindow(_loginButton);
            else
                HideWindow(_loginButton);
            if (!isInLoginFlow && isAuthenticated)
                ShowWindow(_logoutButton);
            else
                HideWindow(_logoutButton);
        }
        //========================================================================
        private void _ShowDotsLabel()
        {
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
                _timer.Unschedule();
                _timer = null;
            }
            _dotsLabel.Hide();
        }
        //========================================================================
        private void _OnLoginButtonClicked(Window window)
        {
            GoogleManager.SignIn();
            // Called at once after SignIn, so the dots show as soon as GoogleManager reports the
            // flow.
            _OnAuthenticationChanged();
        }
        //========================================================================
        private void _OnLogoutButtonClicked(Window window)
        {
            GoogleManager.SignOut();
            // Called at once after SignOut, so the buttons swap without waiting for an event.
            _OnAuthenticationChanged();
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
        private ButtonBase _loginButton;
        private ButtonBase _logoutButton;
        private Label _dotsLabel;
        private int _dotsNum = 0;
        private ScheduleEntry _timer;
    }
    //================================================================================
}
