#pragma warning disable 1591

using System.Collections.Generic;
using Ixrivan.Engine.Animation;
using Microsoft.Xna.Framework;
using ParkingMania.Animation;
using ParkingMania.Controls;
using Ixrivan.Engine.Gui.Element;
using ParkingMania.Menu;
using ParkingMania.Services.GameContent;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Services;
using Ixrivan.Engine.Services.Input;
using Ixrivan.Engine.Services.Localization;
using Ixrivan.Engine.Gui.Style;
using System;
using Ixrivan.Engine.Gui.Menu;
using ParkingMania.Services.Sounds;
using ParkingMania.FB.Stickers;
using Ixrivan.Engine.Logging;
using Ixrivan.Engine.Modules;
using ParkingMania.Services.Tutorial;

using ParkingMania.Services.Settings;
using ParkingMania.Services.MonkeyAnalytics;
using Ixrivan.Engine.Utils;
using ParkingMania.Services.BackgroundTasks;

namespace ParkingMania.Menu.MenuWindows
{
    /// <summary>
    /// Opens a booster through a chain of animations and then hands out its stickers one by one. It
    /// also owns subscriptions that must be released through Unsubscribe or Dispose.
    /// </summary>
    public class OpenBoosterWindow : ClosableModalWindow, IDisposable
    {
        private Image _boosterImage;
        private Image _starImage;
        private Image _substrateImage;
        private UiRectangle _splashImage;
        private Window _stickersWnd;
        /// <summary>
        /// These flags gate touch handling while animations run or while a sticker is being
        /// dragged.
        /// </summary>
        private bool _isAnimating;
        private bool _isStickerDragging;

        private ScaleTo _boosterScaleDown;
        private ScaleTo _boosterScaleUp;
        private ScaleTo _starScaleUp;
        private FadeTo _substrateFadeIn;
        private FadeTo _splashFadeOut;
        private FadeTo _stickerFadeIn;
        private AnimationAction _whiteRectScale;
        private InfoWindowsQueue _infoQueue;

        private float _touchReleasePos; //relative position where the screen touch was released (on Y axis)
        private FadeTo _hintFadeIn;
        private FadeTo _hintFadeOut;



        public void Setup(Booster bst)
        {
        }

        private void _OnShown(Window window)
        {
        }

        private void _OnHidden(Window window)
        {
        }

        private void _AnimationScaleDownFinished()
        {
        }

        private void _AnimationScaleUpFinished()
        {
        }

        private void _StarAnimFinished()
        {
        }

        private void _ShowSticker()
        {
        }

        private void _StickerShowFinished()
        {
        }

        /// <summary>
        /// Records whether the sticker row has already been shifted left, so the shift is not
        /// applied twice.
        /// </summary>
        private bool _isStickersMovedLeft;


        private void _ProcessTopSticker()
        {
        }

        private void _ShowLeftPart(Sticker s)
        {
        }

        /// <summary>
        /// The fixed spacing used when laying out stickers.
        /// </summary>
        private const int STICKERS_OFFSET = 15;
        private StickerContainer _stickerContainer;


        void _OnTouchEvent(Window sender, Touch touch)
        {
        }

        private BigStickerImage _bigStickerImage;
        private Label _hint;
        private Label _tapToContinue;
        private Label _dragSticker;
        private UiRectangle _whiteRect;

        private void _TouchPressed(Touch touch)
        {
        }

        private void _ProcessConsumableSticker(Image sticker)
        {
        }

        private void _ProcessNonConcumableSticker(StickerImage sticker, Touch touch)
        {
        }

        private void _TouchMoved(Touch touch)
        {
        }

        private void _TouchReleased(Touch touch)
        {
        }

        private StickerBoxImage _stickerBox;

        /// <summary>
        /// Distinguishes the first non-consumable sticker from later ones.
        /// </summary>
        private bool _isFirstNonconsumableSticker;

        private void _NonconsumableStickerReleased()
        {
        }

        private void _OnStickerCollectionImageAnimationFinished()
        {
        }

        private void _OnStickerCollectionOpenAnimationStarted()
        {
        }

        private void _OnStickerBoxAnimationFinished()
        {
        }

        private void _StickerBoxMovedRight()
        {
        }


        #region Subscriptions

        public void Dispose()
        {
        }

        public void Subscribe()
        {
        }

        void _OnStubWindowClosed(Window window)
        {
        }

        void _OnAchievementUnlocked(Achievement ach)
        {
        }

        void _OnInfoWindowClosed(Window window)
        {
        }

        public void Unsubscribe()
        {
        }

        #endregion Subscriptions

        #region Stickers Window stuff

		/// <summary>
		/// Stickers wait in a first-in, first-out queue, while the stack returns the most recently
		/// pushed sticker first.
		/// </summary>
		class StickerContainer
		{
			private Queue<StickerImage> _queue;
			private Stack<StickerImage> _stack;

			public StickerContainer()
			{
			}
			
			public void Enqueue(StickerImage s)
			{
			}
			
			public void Push(StickerImage s)
			{
			}
			
			public void Clear()
			{
			}
			
			/// <summary>
			/// The number of stickers currently on the stack.
			/// </summary>
			public int CountStack
			{
				get {  return _stack.Count; }
			}
			
			/// <summary>
			/// The number of stickers still waiting in the queue.
			/// </summary>
			public int CountQueue { get {return _queue.Count; } }
		}

        #endregion

        #region Click stub


        /// <summary>
        /// A tap-to-continue modal shown before the booster opens. _animFinished blocks taps until
        /// its animation ends.
        /// </summary>
        private class ClickStub : ClosableModalWindow
        {
            private Image _img;
            private Image _now;
            private UiRectangle _splash;
            private FadeTo _splashFadeOut;
            private bool _animFinished;

            public void Setup(Booster b)
            {
            }


            private ScaleTo _scaleUp;
            private ScaleTo _scaleDown;

            void _OnTouchEvent(Window sender, Touch touch)
            {
            }

            private void _OnShown(Window window)
            {
            }

            private void _OnHidden(Window window)
            {
            }
        }

        /// <summary>
        /// A single stub instance held per booster window.
        /// </summary>
        private ClickStub _stub;

        #endregion
    }
}
