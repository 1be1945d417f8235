/*
 * Shows one booster type in the sticker shop: its picture and name at the top and, at the bottom,
 * either a buy button with the ticket price or an open button with a pulsing "open now" badge.
 * Update chooses between them by asking the booster service whether the player holds any boosters
 * of the type. Nothing in the tile listens for that count to change, so Update has to be called
 * from outside to refresh it. Both buttons raise BuyButtonClicked with the type, so the listener
 * has to tell buying from opening itself. The badge pulse is a chain of ScaleTo actions that
 * restarts itself until _StopAnim, which Dispose calls.
 */
using System;
using Ixrivan.Engine;
using Ixrivan.Engine.Animation;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Services.Schedule;
using ParkingMania.Services.GameContent;
using Ixrivan.Engine.Services.Localization;
using Microsoft.Xna.Framework;

namespace ParkingMania.Menu.MenuWindows
{
    //================================================================================
    internal class BuyBoosterImage : SlicedImage, IDisposable
    {
        public event Action<BoosterType> BuyButtonClicked = delegate { };

        public static readonly Vector2 SIZE = new Vector2(400, 500);
        private static readonly Vector2 BOOSTER_SIZE = new Vector2(200, 240);
        private static readonly Vector2 BUTTON_SIZE = new Vector2(320, 110);
        private const float ANIM_TIME = 0.4f;

        /// <summary>
        /// The booster's picture and name over its buy button, which shows the price, or, while
        /// the player owns boosters of the type, the button that opens one, with a pulsing badge.
        /// </summary>
        public BuyBoosterImage(BoosterType type)
            : base(MenuPresets.SlicedButtonName, SIZE, MenuPresets.SlicedButtonOffset, MenuPresets.StickerBackgroundColor)
        {
            _type = type;
            Size = SIZE;
            // The picture path is "boosters/" followed by the image named in the booster's info.
            var booster = new Image("boosters/" + GCS.StickerBookService.GetBoosterInfo(type).Image);
            booster.FixedSize = BOOSTER_SIZE;
            AddChild(booster);
            booster.SetPosition(0, MenuPresets.SlicedButtonOffset, WindowHAlign.Center, WindowVAlign.Top);
            var name = new Label(MenuPresets.Font25, "booster_" + type);
            name.NormalTextColor = Color.White;
            AddChild(name);
            // The name's top is read from booster.Bottom, so the picture must be positioned before
            // this line.
            name.SetPosition(0, booster.Bottom + MenuPresets.StickerShopButtonOffset, WindowHAlign.Center, WindowVAlign.Top);
            // Both buttons are made at the same bottom spot; Update keeps only one of them
            // visible.
            _buyBoosterBtn = _CreateButton(_PriceString, MenuPresets.GreenButtonNormalColor, MenuPresets.GreenButtonPressedColor, "Buy");
            _openFreeBoosterBtn = _CreateButton("open_booster", MenuPresets.TicketButtonNormalColor, MenuPresets.TicketButtonPressedColor, "Open");
            _opennow = new Image("boosters/open_now.png");
            AddChild(_opennow);
            // The badge sits in the tile's top right corner, over the picture.
            _opennow.SetPosition(0, 0, WindowHAlign.Right, WindowVAlign.Top);
            // Sets the starting visibility, and starts the pulse at once if the player already
            // owns a booster of the type.
            Update();
        }

        private SlicedButton _CreateButton(string text, Color normalColor, Color pressedColor, string name)
        {
            var button = new SlicedButton(MenuPresets.SlicedButtonName, normalColor, pressedColor, BUTTON_SIZE, MenuPresets.SlicedButtonOffset, text, MenuPresets.Font28, name);
            button.HorizontalAlignment = HorizontalAlignment.Center;
            button.VerticalAlignment = VerticalAlignment.Center;
            button.NormalTextColor = Color.White;
            // Both buttons share this handler, so a click on either raises the same event.
            button.Clicked += _OnBuyButtonClicked;
            AddChild(button);
            button.SetPosition(0, MenuPresets.SlicedButtonOffset, WindowHAlign.Center, WindowVAlign.Bottom);
            return button;
        }

        public BoosterType Type { get { return _type; } }

        /// <summary>
        /// Shows the buy or the open button as the player owns boosters of the type or not.
        /// </summary>
        public void Update()
        {
            // The count is read once so that the two buttons and the badge agree with each other.
            var isFree = _IsFreeBooster;
            _buyBoosterBtn.IsVisible = !isFree;
            _openFreeBoosterBtn.IsVisible = isFree;
            _opennow.IsVisible = isFree;
            // Calling _StartAnim while a pulse runs does nothing, so repeated Update calls do not
            // stack animations.
            if (isFree)
                _StartAnim();
            else
                _StopAnim();
        }

        private void _OnBuyButtonClicked(Window window)
        {
            BuyButtonClicked(_type);
        }

        #region IDisposable implementation

        //========================================================================
        public void Dispose()
        {
            _StopAnim();
        }
        //========================================================================

        #endregion

        //========================================================================
        /// <summary>
        /// The badge shrinks and grows again until stopped.
        /// </summary>
        private void _StartAnim()
        {
            // _scaleDown doubles as the running flag: non-null means a pulse cycle is already
            // under way.
            if (_scaleDown != null)
                return;
            // One cycle shrinks the badge to 0.8 over ANIM_TIME (0.4 s) and then grows it back to
            // 1 over another 0.4 s, so a full pulse takes 0.8 s.
            _scaleDown = new ScaleTo(ANIM_TIME, 0.8f, a =>
            {
                // A null _scaleDown here means _StopAnim ran while the shrink was still going, so
                // the grow step is not started and the chain ends.
                if (_scaleDown == null)
                    return;
                _scaleUp = new ScaleTo(ANIM_TIME, 1, b =>
                {
                    // The same check after the grow step stops the chain if _StopAnim ran during
                    // it.
                    if (_scaleDown == null)
                        return;
                    // Cleared before the recursive call so the guard at the top of _StartAnim lets
                    // the next cycle begin.
                    _scaleDown = null;
                    _StartAnim();
                });
                _opennow.RunAnimationAction(_scaleUp);
            });
            _opennow.RunAnimationAction(_scaleDown);
        }
        //========================================================================
        private void _StopAnim()
        {
            // Both steps are stopped because the pulse can be in either of them when stopping.
            if (_scaleDown != null)
                _scaleDown.Stop();
            if (_scaleUp != null)
                _scaleUp.Stop();
            _scaleDown = null;
            _scaleUp = null;
            // The scale is reset to 1 so a pulse stopped mid-shrink does not leave the badge
            // small.
            _opennow.Scale = 1;
        }
        //========================================================================
        private bool _IsFreeBooster
        {
            // True while the player owns a booster of the type, won as a reward.
            get
            {
                return GCS.CarService.BoosterService.GetCount(_type) > 0;
            }
        }
        //========================================================================
        private string _PriceString
        {
            get
            {
                // The price in tickets, joined with the localized ticket word, then upper-cased
                // for display.
                return (GCS.StickerBookService.GetBoosterInfo(_type).Price + " " + LocalizationService.GetText("tickets")).ToUpper();
            }
        }
        //========================================================================

        private SlicedButton _buyBoosterBtn;
        private SlicedButton _openFreeBoosterBtn;
        private BoosterType _type;
        /// <summary>
        /// Non-null from the start of a cycle until _StopAnim; it is the flag the pulse callbacks
        /// check.
        /// </summary>
        private ScaleTo _scaleDown;
        /// <summary>
        /// The grow step of the current cycle, held only so _StopAnim can stop it.
        /// </summary>
        private ScaleTo _scaleUp;
        private Image _opennow;
        private LocalPriceLabel _price;
    }
    //================================================================================
}
