using System;
using System.Collections.Generic;
using Ixrivan.Engine.Animation;
using Ixrivan.Engine.Extensions;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Logging;
using Ixrivan.Engine.Services;
using Ixrivan.Engine.Utils;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ParkingMania.Controls;
using ParkingMania.FB.ActionRegister;
using ParkingMania.FB.StickerFrames;
using ParkingMania.Gui;
using ParkingMania.Services.GameContent;
using ParkingMania.Services.MonkeyAnalytics;
using ParkingMania.Services.Settings;
using ParkingMania.Services.Settings.GameSettings;
using ParkingMania.Services.Sounds;

namespace ParkingMania.Menu.MenuWindows
{
    /// <summary>
    /// A large sticker assembled from parts. It reports animation progress and clicks on closed
    /// stickers through events.
    /// </summary>
    public class BigStickerImage : Window
    {
        /// <summary>
        /// The events are backed by these private delegates, which start empty, so raising them
        /// never fails on null, even after every handler is removed.
        /// </summary>
        private Action _onAnimationFinished = delegate {};
        private Action _onStickerOpenAnimationStarted = delegate {};
        private Action<Sticker> _clickedClosedStickerToOpen = delegate { };
        private AnimationAction _stickerPartsFadeIn;
        private AnimationAction _stickerPartsFadeOut;
        private StickerImage _movingSticker;

        public BigStickerImage(BigSticker bs)
        {
        }
        
        /// <summary>
        /// The add and remove accessors forward to the private delegate, so outside code can
        /// subscribe but cannot raise or replace it.
        /// </summary>
        public event Action AnimationFinished
        {
            add { _onAnimationFinished += value; }
            remove { _onAnimationFinished -= value; }
        }

        public event Action StickerCollectionOpenAnimationStarted
        {
            add { _onStickerOpenAnimationStarted += value; }
            remove { _onStickerOpenAnimationStarted -= value; }
        }

        public event Action<Sticker> ClosedStickerClicked
        {
            add { _clickedClosedStickerToOpen += value; }
            remove { _clickedClosedStickerToOpen -= value; }
        }

        /// <summary>
        /// Set only inside this class.
        /// </summary>
        public BigStickerSize StickerSize { get; private set; }

        public void Animate(StickerImage part, Sticker s)
        {
        }
        private void _BringRectsToFront()
        {
        }
        private void _SetRectsAlpha(float val)
        {
        }
        private void _AddRect(Vector2 pos, Vector2 size)
        {
        }

        /// <summary>
        /// The rectangles added by _AddRect; _BringRectsToFront and _SetRectsAlpha work on this
        /// list.
        /// </summary>
        private List<UiRectangle> _rects;

        private void _OnClosedStickerClicked(Window window)
        {
        }
    }
}
