/*
 * Draws a big sticker as one picture, with a black, semi-transparent rectangle over each piece
 * that is still covered, and animates one piece being uncovered. The constructors place every
 * piece on a two-column grid and cover the pieces that are not opened. Each rectangle keeps its
 * Sticker in Tag, which is how touches and Animate find the piece. A release inside a rectangle
 * raises ClosedStickerClicked with that Sticker. Animate fades a rectangle out, removes it and
 * raises AnimationFinished; when no rectangle is left, it first raises
 * StickerCollectionOpenAnimationStarted and bounces the whole image.
 */
using System;
using System.Collections.Generic;
using Ixrivan.Engine.Animation;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Services;
using Ixrivan.Engine.Services.Input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ParkingMania.Gui;
using ParkingMania.Services.GameContent;

namespace ParkingMania.Menu.MenuWindows
{
    public class BigStickerImage : Window
    {
        /// <summary>
        /// The handlers start as empty delegates, so the events can be raised without null checks
        /// even when nobody subscribed.
        /// </summary>
        private Action _onAnimationFinished = delegate {};
        private Action _onStickerOpenAnimationStarted = delegate {};
        private Action<Sticker> _clickedClosedStickerToOpen = delegate { };
        /// <summary>
        /// Kept in a field while it runs; it is built only when the last rectangle is gone.
        /// </summary>
        private AnimationAction _stickerOpenAnimation;
        private AnimationAction _stickerPartsFadeOut;
        /// <summary>
        /// The piece image being placed; it comes from the caller's window, not from this image,
        /// and is hidden once its rectangle has faded.
        /// </summary>
        private StickerImage _movingSticker;

        public static readonly Vector2 SIZE = new Vector2(320, 320);
        /// <summary>
        /// Alpha of the covering rectangles. _AddRect leaves alpha unset, so it is applied after
        /// all rectangles are added.
        /// </summary>
        private const float CLOSED_ALPHA = 0.6f;
        private const float ANIM_TIME = 0.5f;

        /// <summary>
        /// The big sticker's picture, its pieces the player has not stuck covered by dark
        /// rectangles that can be clicked.
        /// </summary>
        public BigStickerImage(BigSticker bs)
            : base("BigStickerImage")
        {
            StickerSize = bs.Size;
            Size = SIZE;
            var image = new Image("boosters/" + bs.ImageName + ".png");
            image.FixedSize = SIZE;
            AddChild(image);
            _rects = new List<UiRectangle>();
            var columns = 2;
            // A two-piece sticker is one row of two halves; any other size is a 2 by 2 grid.
            var rows = StickerSize == BigStickerSize.TwoPieces ? 1 : 2;
            // With SIZE 320 × 320, a piece is 160 × 320 in one row, or 160 × 160 in the grid.
            _pieceSize = new Vector2(SIZE.X / columns, SIZE.Y / rows);
            foreach (var sticker in bs.Stickers)
            {
                // Numbers count from 1, left to right and then down. In the grid, piece 3 gives
                // ((3 − 1) % 2 × 160, (3 − 1) / 2 × 160) = (0, 160), and piece 2 gives (160, 0).
                // The position is written back to the Sticker, so later rectangles for it line up.
                sticker.ImagePosition = new Vector2((sticker.Number - 1) % columns * _pieceSize.X, (sticker.Number - 1) / columns * _pieceSize.Y);
                if (!sticker.IsOpened)
                    _AddRect(sticker);
            }
            _SetRectsAlpha(CLOSED_ALPHA);
        }

        /// <summary>
        /// The pieces about to be placed stay covered too, opened as they already are.
        /// </summary>
        public BigStickerImage(BigSticker bs, IEnumerable<Sticker> toPlace)
            : this(bs)
        {
            // Rectangles for these stickers are added after those of the unopened pieces. The
            // alpha is set again because these rectangles were added after the first constructor
            // had set it.
            foreach (var sticker in toPlace)
                _AddRect(sticker);
            _SetRectsAlpha(CLOSED_ALPHA);
        }

        private Vector2 _pieceSize;

        private void _AddRect(Sticker sticker)
        {
            _AddRect(sticker.ImagePosition, _pieceSize);
            // Tags the rectangle just appended, which is the last one in _rects.
            _rects[_rects.Count - 1].Tag = sticker;
        }
        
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

        public BigStickerSize StickerSize { get; private set; }

        /// <summary>
        /// The part placed fades out while the piece it gives is uncovered; a big sticker whose
        /// last piece this is then opens with a bounce.
        /// </summary>
        public void Animate(StickerImage part, Sticker s)
        {
            _movingSticker = part;
            // The first rectangle tagged with this Sticker is the one that fades.
            var rect = _rects.Find(r => r.Tag == s);
            _movingSticker.RunAnimationAction(new FadeTo(ANIM_TIME, 0));
            // Keeps the covers above the picture while the fade runs.
            _BringRectsToFront();
            _stickerPartsFadeOut = new FadeTo(ANIM_TIME, 0, a =>
            {
                // The count left includes covers of pieces this booster does not give. So the
                // bounce and the completed event happen only once the whole picture is uncovered.
                _rects.Remove(rect);
                RemoveChild(rect);
                _movingSticker.Hide();
                if (_rects.Count > 0)
                {
                    _onAnimationFinished();
                    return;
                }
                _onStickerOpenAnimationStarted();
                // Grows to 1.1 and back to 1, each over ANIM_TIME. AnimationFinished is raised
                // only after the second scale ends.
                _stickerOpenAnimation = new ScaleTo(ANIM_TIME, 1.1f, b => RunAnimationAction(new ScaleTo(ANIM_TIME, 1, c => _onAnimationFinished())));
                RunAnimationAction(_stickerOpenAnimation);
            });
            rect.RunAnimationAction(_stickerPartsFadeOut);
        }
        private void _BringRectsToFront()
        {
            _rects.ForEach(r => r.BringToFront());
        }
        private void _SetRectsAlpha(float val)
        {
            _rects.ForEach(r => r.Alpha = val);
        }
        private void _AddRect(Vector2 pos, Vector2 size)
        {
            var rect = new UiRectangle("ClosedSticker");
            rect.Color = Color.Black;
            rect.Size = size;
            rect.Position = pos;
            rect.IsHandlingInput = true;
            rect.TouchEvent += (sender, touch) =>
            {
                // A touch counts only when it is released inside the same rectangle, so a drag
                // that ends elsewhere does nothing.
                if (touch.State == TouchState.Released && sender.ContainsPoint(touch.Position))
                    _OnClosedStickerClicked(sender);
            };
            AddChild(rect);
            _rects.Add(rect);
        }

        private List<UiRectangle> _rects;

        private void _OnClosedStickerClicked(Window window)
        {
            _clickedClosedStickerToOpen((Sticker)window.Tag);
        }
    }
}
