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
    public sealed class FbLoginButton : Window, IDisposable
    {
        /// <summary>
        /// A zero-sized window holding login and logout buttons; shape picks the layout and the
        /// flag allows logout.
        /// </summary>
        public FbLoginButton(bool isLogoutButtonEnabled, ButtonShape shape)
            : base(0, 0)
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
        private void _OnFbLoginCompleted()
        {
        }
        //========================================================================
        private void _OnFbSessionStateChanged()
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
        private void _FbLoginWindow_OnLoginButtonClicked()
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
            /// Square, short or long; one enum per login button class.
            /// </summary>
            Square,
            RectangleShort,
            RectangleLong,
        }

        private string FONT = null;
        /// <summary>
        /// Set while a login is in progress so the animated dots can be shown until it completes.
        /// </summary>
        private bool _isWaitingForLoginCompletion = false;
        private ButtonBase _loginButton;
        private ButtonBase _logoutButton;
        /// <summary>
        /// _dotsLabel, _dotsNum and _timer together drive the waiting dots while a session change
        /// is pending.
        /// </summary>
        private Label _dotsLabel;
        /// <summary>
        /// Holds the separate login dialog this button can open before starting a login.
        /// </summary>
        private FbLoginWindow _fbLoginWindow;
        /// <summary>
        /// Counts the dots shown; it is advanced by _UpdateDotsLabel on each timer tick.
        /// </summary>
        private int _dotsNum = 0;
        /// <summary>
        /// Schedule entry for the dots timer; it must be stopped so the label stops updating after
        /// disposal.
        /// </summary>
        private ScheduleEntry _timer;
    }
    //================================================================================
}
