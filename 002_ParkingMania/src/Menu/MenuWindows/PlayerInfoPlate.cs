/*
 * Shows a player on a plate: a background, an avatar inside a border, a name, an optional car and
 * a hidden corner badge, with a spinning search indicator that OnUpdate turns. For another player,
 * Setup(Friend) fetches the name asynchronously, and the picture downloads while the plate is
 * visible; a CancellationTokenSource cancels it when the plate hides or the player changes. Both
 * results come back through the game's main-thread invoke. The same file holds PriceLabel, a
 * window sized to its text, and LocalPriceLabel, which adds a coin after the text and widens to
 * include it.
 */
using System;
using System.Threading;
using Foundation;
using Ixrivan.Engine;
using Ixrivan.Engine.Animation;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Microsoft.Xna.Framework;
using ParkingMania.Services;
using ParkingMania.Services.Facebook;
using ParkingMania.Services.Friends;
using ParkingMania.Services.GameContent;
using ParkingMania.Services.Multiplayer;

namespace ParkingMania.Menu.MenuWindows
{
    //================================================================================
    public class PlayerInfoPlate : Window, IDisposable
    {
        private static readonly string PLAYER_NAME_FONT = MenuPresets.Font25;
        private static readonly int ROTATION_SPEED_DEGREES = 6;
        private static readonly Vector2 SIZE = new Vector2(420, 520);
        private static readonly Vector2 CAR_SIZE = new Vector2(56, 100);
        private static readonly Color WIN_COLOR = Color.LimeGreen;
        private static readonly Color LOSE_COLOR = Color.Firebrick;
        private static AtlasImage _DefaultPicture
        {
            get
            {
                // The default picture is taken from the image manager, and Dispose leaves it
                // alone.
                return GE.ImageManager[AtlasDescriptor.FRIENDS_DEFAULT_PICTURE_NAME];
            }
        }

        protected Image _car;
        /// <summary>
        /// Read and cleared by _OnShown, so a cache skip applies to one download.
        /// </summary>
        private bool _isNeedSkipCache;
        /// <summary>
        /// Non-null while a picture download may be running; _OnShown starts nothing while it is
        /// set.
        /// </summary>
        private CancellationTokenSource _cts;
        private Friend _user;
        protected SlicedImage _bg;
        private Image _border;
        private Image _searchIndicator;
        private Image _searchIndicatorBack;
        protected Image _avatar;
        protected Label _userName;
        private bool _isAnimating;
        private int _animationTick;
        protected SlicedImage _subs;

        /// <summary>
        /// A plate of the player's avatar, name and car; the local player's avatar is the default
        /// picture (the profile's picture is not had), and only its border shows a win or a loss.
        /// </summary>
        public PlayerInfoPlate(bool isCurrentUser, bool isWin = false)
        {
            Size = SIZE;
            _bg = new SlicedImage(MenuPresets.SlicedButtonName, SIZE, MenuPresets.SlicedButtonOffset, MenuPresets.InfoImageColor);
            _bg.Size = SIZE;
            AddElement(_bg);

            // Added before the avatar so the avatar is drawn inside it.
            _border = new Image("login-dialog-bg-line.png");
            // The border is 16 larger than the avatar, 0.6 × 294 = 176.4, so it leaves 8 on each
            // side.
            _border.FixedSize = new Vector2(0.6f * 294.0f + 16, 0.6f * 294.0f + 16);
            _border.IsEnabled = false;
            AddChild(_border);
            _border.SetPosition(0, MenuPresets.ButtonsTitleOffset, WindowHAlign.Center, WindowVAlign.Top);

            _avatar = new Image();
            AddChild(_avatar);
            // Every plate starts with the default picture, and a download may replace it later.
            _SetAvatar(_DefaultPicture);

            _searchIndicatorBack = _AddIndicator("login_load_bg.png");
            _searchIndicator = _AddIndicator("login_load.png");

            // Only the local player's border gets its colour here; another player's gets one
            // through SetAvaBorderColor.
            if (isCurrentUser)
            {
                SetAvaBorderColor(isWin);
            }

            _userName = new Label(PLAYER_NAME_FONT, string.Empty);
            _userName.NormalTextColor = Color.White;
            AddElement(_userName);

            _subs = new SlicedImage(MenuPresets.SlicedButtonName, new Vector2(60, 60), MenuPresets.SlicedButtonOffset, MenuPresets.GreenButtonNormalColor);
            _subs.Size = new Vector2(60, 60);
            AddElement(_subs);
            // Pins the badge 10 units inside the background's corner.
            _subs.SetPosition(10, 10, WindowHAlign.Right, WindowVAlign.Bottom);
            _subs.IsVisible = false;
            // Only other players download their picture, and only while the plate is shown.
            if (!isCurrentUser)
            {
                Shown += _OnShown;
                Hidden += _OnHidden;   
            }
        }

        private void _SetAvatar(AtlasImage picture)
        {
            _avatar.Picture = picture;
            // A null picture clears the avatar and skips the resizing and placing.
            if (picture == null)
                return;
            _avatar.FixedSize = new Vector2(0.6f * 294.0f, 0.6f * 294.0f);
            _avatar.PlaceInCenterOfParent();
            // The avatar sits 8 below the border's top, its margin inside the border.
            _avatar.Y = _border.Y + 8;
        }

        private Image _AddIndicator(string name)
        {
            var indicator = new Image(name);
            // The indicator is 0.6 × 200 = 120 units square.
            indicator.FixedSize = new Vector2(0.6f * 200.0f, 0.6f * 200.0f);
            AddChild(indicator);
            indicator.PlaceInCenterOfParent();
            // The indicator is centred on the border vertically.
            indicator.Y = _border.CenterY - indicator.Height / 2;
            indicator.IsVisible = false;
            return indicator;
        }

        #region IDisposable

        //========================================================================
        public virtual void Dispose()
        {
            Shown -= _OnShown;
            Hidden -= _OnHidden;

            _CancelDownload();

            _user = null;

            // A downloaded picture is disposed; the default one is not.
            if (_avatar.Picture != null && _avatar.Picture != _DefaultPicture)
            {
                _avatar.Picture.Dispose();
            }

            if (_car != null)
                RemoveChild(_car);
        }
        //========================================================================

        #endregion

        //========================================================================
        /// <summary>
        /// Turns the search indicator while the search animation plays.
        /// </summary>
        public virtual void OnUpdate()
        {
            if (!_isAnimating)
                return;
            _animationTick++;
            // 6 degrees per update, wrapped at 360: tick 61 gives 366 % 360 = 6.
            _searchIndicator.RotationInDegrees = _animationTick * ROTATION_SPEED_DEGREES % 360;
        }
        //========================================================================
        public void Setup(string name)
        {
            // -1 marks a name without a number.
            _SetName(name, -1);
        }
        //========================================================================
        public void SetupWithCar(Friend user, Car car)
        {
            Setup(user);
            _SetCar(car);
        }
        //========================================================================
        public void SetupWithCarAndName(string name, Car car)
        {
            Setup(name);
            _SetCar(car);
        }
        //========================================================================
        /// <summary>
        /// The player's name, numbered when number is not -1; the picture downloads when the
        /// plate is shown.
        /// </summary>
        public virtual void Setup(Friend user, int number = -1)
        {
            // Any running download is cancelled before the player changes.
            _CancelDownload();
            _user = user;
            // The name comes back on the main thread and keeps the number passed to this call.
            _user.GetUserNameAsync(CancellationToken.None).ContinueWith(t => Microsoft.Xna.Framework.Game.Instance.InvokeOnMainThread(() => _SetName(t.Result, number)));
            // A plate that is already visible starts its download now instead of waiting for
            // Shown.
            if (IsVisible)
                _OnShown(this);
        }
        //========================================================================
        public void PlaySearchAnimation()
        {
            _isAnimating = true;
            // The spin restarts at 0 degrees.
            _animationTick = 0;
            _searchIndicatorBack.IsVisible = true;
            _searchIndicator.IsVisible = true;
        }
        //========================================================================
        public void StopSearchAnimation()
        {
            _isAnimating = false;
            _searchIndicatorBack.IsVisible = false;
            _searchIndicator.IsVisible = false;
        }
        //========================================================================
        public void SetDefaultAvatar()
        {
            _avatar.Color = Color.White;
            _SetAvatar(_DefaultPicture);
        }
        //========================================================================
        /// <summary>
        /// The default picture greyed: nobody is there.
        /// </summary>
        public void SetDisabledAvatar()
        {
            _SetAvatar(_DefaultPicture);
            // The grey is set after the picture.
            _avatar.Color = Color.Gray;
        }
        //========================================================================
        protected void SetAvaBorderColor(bool isWin)
        {
            _border.Color = isWin ? WIN_COLOR : LOSE_COLOR;
        }
        //========================================================================
        /// <summary>
        /// The car under the name.
        /// </summary>
        private void _SetCar(Car car)
        {
            // The car image is made once and reused by later calls.
            if (_car == null)
            {
                _car = new Image();
                AddChild(_car);
            }
            // The car picture uses the same file name as the car tiles.
            _car.Picture = GE.ImageManager[CarButton.ImageName(car)];
            _car.FixedSize = CAR_SIZE;
            // The car sits four offsets below the border.
            _car.SetPosition(0, _border.Bottom + 4 * MenuPresets.SlicedButtonOffset, WindowHAlign.Center, WindowVAlign.Top);
        }
        //========================================================================
        /// <summary>
        /// The other player's picture downloads; a friend without one keeps the default.
        /// </summary>
        private void _OnShown(Window window)
        {
            // Nothing starts with no player yet, or while a download is already running.
            if (_user == null || _cts != null)
                return;
            _cts = new CancellationTokenSource();
            var skipCache = _isNeedSkipCache;
            _isNeedSkipCache = false;
            _user.DownloadPictureAsync(picture => Microsoft.Xna.Framework.Game.Instance.InvokeOnMainThread(() =>
            {
                // A null picture keeps the current avatar, which is the default for a friend
                // without one.
                if (picture != null)
                    _SetAvatar(picture);
            }), _cts.Token, skipCache);
        }        
        //========================================================================
        private void _OnHidden(Window window)
        {
            _CancelDownload();
        }
        //========================================================================
        private void _CancelDownload()
        {
            if (_cts == null)
                return;
            // Cancelled and then cleared, so the next _OnShown can start a fresh download.
            _cts.Cancel();
            _cts = null;
        }
        //========================================================================
        private void _SetName(string name, int number)
        {
            // Number 3 and the name "Player" give "3. Player"; -1 gives the name alone.
            _userName.Text = number == -1 ? name : number + ". " + name;
            // The name sits one offset below the border.
            _userName.SetPosition(0, _border.Bottom + MenuPresets.SlicedButtonOffset, WindowHAlign.Center, WindowVAlign.Top);
        }
        //========================================================================
    }
    //================================================================================

    //================================================================================
    public class LocalPriceLabel : PriceLabel
    {
        public LocalPriceLabel(string fontName, string price)
            : base(fontName, price)
        {
            _coin = new Image(COIN_IMAGE_NAME);
            AddChild(_coin);
            // Called after the coin is added so the first layout already includes it.
            UpdatePrice(price);
        }

        public override void UpdatePrice(string price)
        {
            base.UpdatePrice(price);
            // The coin is null only if this runs before the constructor has made it.
            if (_coin == null)
                return;
            // The coin sits 10 right of the text and is centred on it: a 40-high text and a
            // 30-high coin give y = 5.
            _coin.Position = new Vector2(_priceLabel.Width + COIN_OFFSET, (_priceLabel.Height - _coin.Height) / 2);
            // The width runs to the coin's right edge; the height is the taller of the text and
            // the coin.
            Size = new Vector2(_coin.Right, Math.Max(_priceLabel.Height, _coin.Height));
        }

        public Color Color
        {
            // Only the text takes the colour; the coin keeps its own.
            set { _priceLabel.NormalTextColor = value; }
        }


        private Image _coin;
        private const string COIN_IMAGE_NAME = "ui/icon_coin.png";
        private const float COIN_OFFSET = 10;
        //========================================================================
    }
    //================================================================================
    public class PriceLabel : Window
    {
        public PriceLabel(string fontName, string price)
        {
            _priceLabel = new Label(fontName, price);
            _priceLabel.NormalTextColor = Color.White;
            AddChild(_priceLabel);
            // The window takes the label's size, so its layout follows the text.
            Size = _priceLabel.Size;
        }

        /// <summary>
        /// The label takes the size of the new text.
        /// </summary>
        public virtual void UpdatePrice(string price)
        {
            _priceLabel.Text = price;
            Size = _priceLabel.Size;
        }

        protected Label _priceLabel;
    }
}
