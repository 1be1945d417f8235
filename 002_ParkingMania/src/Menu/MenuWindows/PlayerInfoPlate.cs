using System;
using System.Threading;
using Ixrivan.Engine;
using Ixrivan.Engine.Animation;
using Ixrivan.Engine.Atlases;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Util;
using Microsoft.Xna.Framework;
using ParkingMania.Services;
using ParkingMania.Services.Facebook;
using ParkingMania.Services.Friends;
using ParkingMania.Services.GameContent;
using ParkingMania.Services.Multiplayer;
using ParkingMania.Services.CrossPromotion;
using ParkingMania.Services.CrossPromotion.Views;

namespace ParkingMania.Menu.MenuWindows
{
    //================================================================================
    public class PlayerInfoPlate : Window, IDisposable
    {
        /// <summary>
        /// A shared plate for a player's avatar, name, car and search state; other players'
        /// pictures download while it is shown.
        /// </summary>
        private static readonly string PLAYER_NAME_FONT = null;
        private static readonly int ROTATION_SPEED_DEGREES;
        private static AtlasImage _DefaultPicture
        {
            get
            {
                // Shared picture; Dispose must never dispose it.
                return FbProfileInfo.DefaultPicture;
            }
        }

        protected Image _car;
        /// <summary>
        /// Set when the next picture load should skip the cache.
        /// </summary>
        private bool _isNeedSkipCache;
        /// <summary>
        /// Cancels a running avatar download when the plate is hidden or disposed.
        /// </summary>
        private CancellationTokenSource _cts;
        private Friend _user;
        protected SlicedImage _bg;
        private Image _border;
        private Image _searchIndicator;
        private Image _searchIndicatorBack;
        protected Image _avatar;
        protected Label _userName;
        /// <summary>
        /// With _animationTick, drives the spinning search indicator while looking for an opponent.
        /// </summary>
        private bool _isAnimating;
        private int _animationTick;
        protected SlicedImage _subs;

        public PlayerInfoPlate(bool isCurrentUser, bool isWin = false)
        {
            // Added first so later images are laid out against the border.
            _border = AddImage("login-dialog-bg-line");

            _avatar = AddImage();
            // Only the local player's picture is set here; other players get theirs from Setup.
            if (isCurrentUser)
            {
                // The profile picture is used only when signed in; otherwise the shared default.
                if (ParkingMania.Services.Facebook.Facebook.Instance.Authenticated)
                    _avatar.SetImage(ParkingMania.Services.Facebook.Facebook.Instance.CurrentUserProfile.Picture);
                else
                    _avatar.SetImage(_DefaultPicture);
                _avatar.Scale = 1.0f;
            }
            // Scales any picture to 176.4 units square (0.6 × 294), whatever its source size.
            _avatar.LocalScaleX = 0.6f * 294.0f / _avatar.Image.Width;
            _avatar.LocalScaleY = 0.6f * 294.0f / _avatar.Image.Height;
            _avatar.PositionY = 4.0f;
            // The avatar is shifted right by a twentieth of its scaled height, about 8.8 units for
            // a 176.4-unit picture.
            _avatar.PositionX = _avatar.Height / 20.0f;

            // The search indicator and its back start hidden and are shown only by the search
            // animation.
            _searchIndicatorBack = AddImage("login_load_bg");
            _searchIndicatorBack.LocalScaleX = 0.6f;
            _searchIndicatorBack.LocalScaleY = 0.6f;
            _searchIndicatorBack.LocalPositionY = 3;
            _searchIndicatorBack.Visible = false;

            _searchIndicator = AddImage("login_load");
            _searchIndicator.LocalScaleX = 0.6f;
            _searchIndicator.LocalScaleY = 0.6f;
            _searchIndicator.LocalPositionY = 3;
            _searchIndicator.Visible = false;


            // Scaled to 166.8 by 148.8 units (0.6 × 278 and 0.6 × 248), whatever the source size.
            _border.LocalScaleX = 0.6f * 278.0f / _border.Image.Width;
            _border.LocalScaleY = 0.6f * 248.0f / _border.Image.Height;
            // Disabled so touches pass through the border to what lies beneath it.
            _border.IsEnabled = false;
            _border.LocalPositionY = 5;
            // Offset by a twenty-fifth of the avatar height so it stays aligned with the shifted
            // avatar.
            _border.LocalPositionX = -_avatar.Height / 25;

            _bg = new SlicedImage("login-dialog-bg");
            _bg.LocalPositionY = 3;
            AddElement(_bg);
            // The win or lose border colour applies only to the local player.
            if (isCurrentUser)
            {
                SetAvaBorderColor(isWin);
            }

            _userName = new Label(BaseFonts.DroidSans, null, Theme.DefaultColor);
            AddElement(_userName);

            _subs = new SlicedImage("subs-button-newdesign");
            // Pins the badge 10 units inside the background's corner; it depends on _bg already
            // being laid out.
            _subs.PositionX = _bg.PositionX + _bg.Width / 2.0f - _subs.Width - 10.0f;
            _subs.PositionY = _bg.PositionY + _bg.Height / 2.0f - _subs.Height - 10.0f;
            _subs.Visible = false;
            AddElement(_subs);
            // Only other players download pictures, so only they start and cancel downloads on
            // show and hide.
            if (!isCurrentUser)
            {
                Opened += _OnShown;
                Hidden += _OnHidden;   
            }
        }

        #region IDisposable

        //========================================================================
        public virtual void Dispose()
        {
            // Detaching handlers that were never attached is harmless, so this is safe for the
            // local player too.
            Opened -= _OnShown;
            Hidden -= _OnHidden;

            // Cancels first, so a download finishing late cannot set an image on a disposed plate.
            _CancelDownload();

            _user = null;

            // The shared default picture must stay alive for other plates.
            if (_avatar.Image != _DefaultPicture)
            {
                _avatar.Image.Dispose();
            }

            // The car image exists only after a car setup.
            if (_car != null)
                _car.Dispose();
        }
        //========================================================================

        #endregion

        //========================================================================
        public virtual void OnUpdate()
        {
        }
        //========================================================================
        public void Setup(string name)
        {
        }
        //========================================================================
        public void SetupWithCar(Friend user, Car car)
        {
        }
        //========================================================================
        public void SetupWithCarAndName(string name, Car car)
        {
        }
        //========================================================================
        public virtual void Setup(Friend user, int number = -1)
        {
        }
        //========================================================================
        public void PlaySearchAnimation()
        {
        }
        //========================================================================
        public void StopSearchAnimation()
        {
        }
        //========================================================================
        public void SetDefaultAvatar()
        {
        }
        //========================================================================
        public void SetDisabledAvatar()
        {
        }
        //========================================================================
        protected void SetAvaBorderColor(bool isWin)
        {
        }
        //========================================================================
        private void _SetCar(Car car)
        {
        }
        //========================================================================
        private void _OnShown(Window window)
        {
        }        
        //========================================================================
        private void _OnHidden(Window window)
        {
            // Hiding stops the download, so a hidden plate does no network work.
            _CancelDownload();
        }
        //========================================================================
        private void _CancelDownload()
        {
        }
        //========================================================================
        private void _SetName(string name, int number)
        {
        }
        //========================================================================
    }
    //================================================================================
}
