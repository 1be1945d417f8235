using System;
using Ixrivan.Engine;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Services.Schedule;
using Microsoft.Xna.Framework;
using ParkingMania.Services;
using ParkingMania.Services.Facebook;

namespace ParkingMania.Menu.MenuWindows
{
    //================================================================================
    public sealed class GooglePlusLoginButton : Window, IDisposable
    {
        /// <summary>
        /// The same structure as the other login button, built for Google Play sign-in.
        /// </summary>
        public GooglePlusLoginButton(bool isLogoutButtonEnabled, ButtonShape shape)
        {
        }

        #region IDisposable

        //========================================================================
        public void Dispose()
        {
        }
        //========================================================================

        #endregion

        //========================================================================
        private void ShowWindow(Window window)
        {
        }
        //========================================================================
        private void HideWindow(Window window)
        {
        }
        //========================================================================
        private void _OnAuthenticationChanged()
        {
        }
        //========================================================================
        private void _ShowDotsLabel()
        {
        }
        //========================================================================
        private void _HideDotsLabel()
        {
        }
        //========================================================================
        private void _OnLoginButtonClicked(Window window)
        {
        }
        //========================================================================
        private void _OnLogoutButtonClicked(Window window)
        {
        }
        //========================================================================
        private void _UpdateDotsLabel()
        {
        }
        //========================================================================

        public enum ButtonShape
        {
            /// <summary>
            /// Kept separate from the other button's enum, so the two values do not convert into
            /// each other.
            /// </summary>
            Square,
            RectangleShort,
            RectangleLong,
        }

        private string FONT = null;
        /// <summary>
        /// Login and logout buttons are swapped in and out as the authentication state changes.
        /// </summary>
        private ButtonBase _loginButton;
        private ButtonBase _logoutButton;
        /// <summary>
        /// Dots are shown while an authentication change is pending.
        /// </summary>
        private Label _dotsLabel;
        /// <summary>
        /// Counts the dots shown; it is advanced on each timer tick.
        /// </summary>
        private int _dotsNum = 0;
        /// <summary>
        /// Drives the dots animation and has to be stopped when the button goes away.
        /// </summary>
        private ScheduleEntry _timer;
    }
    //================================================================================
}
