/*
 * Plays the opening of a booster and hands out its stickers one at a time. A ClickStub is shown
 * first; its closing starts a chain of animations (the booster shrinks, grows, a star grows, a
 * splash fades, the stickers fade in) that ends in _ProcessTopSticker. The front of the
 * StickerContainer queue is always the sticker being handled. Consumables fly into the
 * StickerBoxImage; pieces of big stickers are dragged by touch onto a BigStickerImage. Each
 * finished animation moves the front sticker to the stack and processes the next one, while
 * _isAnimating blocks touch during every step.
 */
#pragma warning disable 1591

using System.Collections.Generic;
using Ixrivan.Engine.Animation;
using Microsoft.Xna.Framework;
using Ixrivan.Engine.Gui.Element;
using ParkingMania.Menu;
using ParkingMania.Services.GameContent;
using Ixrivan.Engine;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Services;
using Ixrivan.Engine.Services.Input;
using Ixrivan.Engine.Services.Localization;
using System;
using ParkingMania.FB.Stickers;


namespace ParkingMania.Menu.MenuWindows
{
    public class OpenBoosterWindow : ClosableModalWindow, IDisposable
    {
        private Image _boosterImage;
        private Image _starImage;
        private Image _substrateImage;
        private Image _splashImage;
        private Window _stickersWnd;
        /// <summary>
        /// True while any step runs. _OnTouchEvent ignores every touch until it is cleared.
        /// </summary>
        private bool _isAnimating;
        /// <summary>
        /// True from a press on the front piece until that touch is released.
        /// </summary>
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



        private const float BKG_ALPHA = 0.8f;
        private const float ANIM_TIME = 0.3f;
        private static readonly Vector2 BOOSTER_SIZE = new Vector2(400, 480);
        private static readonly Vector2 STAR_SIZE = new Vector2(800, 800);
        private static readonly Vector2 BOX_OFFSET = new Vector2(60, 60);

        public OpenBoosterWindow()
            : base("OpenBoosterWindow", BKG_ALPHA)
        {
            _infoQueue = new InfoWindowsQueue();
            // The stub exists from construction. Setup fills it, and _OnShown adds it over this
            // window.
            _stub = new ClickStub();
        }

        /// <summary>
        /// The booster on a star, the stickers it holds one under the other, hidden until it
        /// opens, and the box of the consumable stickers; a tap on the stub opens the booster.
        /// </summary>
        public void Setup(Booster bst)
        {
            _starImage = _AddImage("boosters/star.png", STAR_SIZE);
            _starImage.Hide();
            _boosterImage = _AddImage("boosters/" + bst.BoosterImageName, BOOSTER_SIZE);
            _stickersWnd = new Window("Stickers");
            AddChild(_stickersWnd);
            _stickerContainer = new StickerContainer();
            foreach (var sticker in bst.Stickers)
            {
                var image = new StickerImage(sticker);
                // Each sticker is placed at the window's current height, which then grows to the
                // sticker's bottom plus STICKERS_OFFSET. So the stickers stack downwards in queue
                // order, 15 apart.
                image.Position = new Vector2(0, _stickersWnd.Height);
                _stickersWnd.AddChild(image);
                _stickersWnd.Size = new Vector2(image.Width, image.Bottom + STICKERS_OFFSET);
                _stickerContainer.Enqueue(image);
            }
            _stickersWnd.PlaceInCenterOfParent();
            // The substrate is the stickers' block plus 15 on each side and 15 on top. Its bottom
            // is flush with the block's, whose last 15 are already padding.
            _substrateImage = _AddImage("boosters/substrate.png", _stickersWnd.Size + new Vector2(2 * STICKERS_OFFSET, STICKERS_OFFSET));
            _substrateImage.Position = _stickersWnd.Position - new Vector2(STICKERS_OFFSET, STICKERS_OFFSET);
            _substrateImage.SendToBack();
            // Transparent until _ShowSticker fades it in.
            _substrateImage.Alpha = 0;
            _stickersWnd.Hide();
            _stickerBox = new StickerBoxImage();
            AddChild(_stickerBox);
            _stickerBox.SetPosition(BOX_OFFSET, WindowHAlign.Right, WindowVAlign.Bottom);
            _stickerBox.AnimationFinished += _OnStickerBoxAnimationFinished;
            _hint = _AddLabel("booster_opening", WindowVAlign.Top);
            _dragSticker = _AddLabel("drag_sticker", WindowVAlign.Top);
            _dragSticker.Hide();
            _tapToContinue = _AddLabel("tap_to_continue", WindowVAlign.Bottom);
            _tapToContinue.Hide();
            // Full-window splash kept at alpha 0 until the star has finished.
            _splashImage = _AddImage("boosters/splash.png", Size);
            _splashImage.Alpha = 0;
            _stub.Setup(bst);
            // Only the first big-sticker piece of this window shows the drag hint.
            _isFirstNonconsumableSticker = true;
            TouchEvent += _OnTouchEvent;
            Shown += _OnShown;
            Hidden += _OnHidden;
        }

        /// <summary>
        /// The stickers still to take out of the booster.
        /// </summary>
        public int StickersLeft { get { return _stickerContainer.CountQueue; } }

        /// <summary>
        /// Every sticker is out and the window waits for a tap to close.
        /// </summary>
        public bool IsFinished { get { return _tapToContinue.IsVisible; } }

        private Image _AddImage(string imageName, Vector2 size)
        {
            var image = new Image(imageName);
            image.FixedSize = size;
            AddChild(image);
            image.PlaceInCenterOfParent();
            return image;
        }

        private Label _AddLabel(string text, WindowVAlign vAlign)
        {
            var label = new Label(MenuPresets.Font28, text);
            label.NormalTextColor = Color.White;
            AddChild(label);
            label.SetPosition(0, MenuPresets.ButtonsTitleOffset, WindowHAlign.Center, vAlign);
            return label;
        }

        /// <summary>
        /// Runs the scale on the window about its centre.
        /// </summary>
        private static void _ScaleAboutCentre(Window window, ScaleTo scale)
        {
            // The centre is taken at the current scale, and each progress step moves the window so
            // that centre stays put. A 400 × 480 booster at (100, 100) with scale 1 has its centre
            // at (300, 340); at scale 0.8 it is moved to (140, 148).
            var centre = window.Position + window.Size * window.Scale / 2;
            scale.Progress += _ => window.Position = centre - window.Size * window.Scale / 2;
            window.RunAnimationAction(scale);
        }

        /// <summary>
        /// The stub waits for the tap that opens the booster.
        /// </summary>
        private void _OnShown(Window window)
        {
            // Runs once: the handler removes itself, so showing the window again does not add the
            // stub twice.
            Shown -= _OnShown;
            LayoutManager.Instance.AddWindow(_stub);
        }

        private void _OnHidden(Window window)
        {
            // Hiding drops the stub, info-queue and achievement subscriptions.
            Unsubscribe();
        }

        private void _AnimationScaleDownFinished()
        {
            // The second step: after shrinking to 0.8, the booster grows to 1.3 over 0.3 s.
            _boosterScaleUp = new ScaleTo(ANIM_TIME, 1.3f, a => _AnimationScaleUpFinished());
            _ScaleAboutCentre(_boosterImage, _boosterScaleUp);
        }

        private void _AnimationScaleUpFinished()
        {
            _starImage.Show();
            // The star starts at scale 0 and grows to 1.
            _starImage.Scale = 0;
            _starScaleUp = new ScaleTo(ANIM_TIME, 1, a => _StarAnimFinished());
            _ScaleAboutCentre(_starImage, _starScaleUp);
        }

        /// <summary>
        /// The booster bursts in a white splash that fades on the stickers.
        /// </summary>
        private void _StarAnimFinished()
        {
            _boosterImage.Hide();
            _starImage.Hide();
            _hint.Hide();
            _splashImage.Alpha = 1;
            // The stickers fade in only after the splash has faded.
            _splashFadeOut = new FadeTo(ANIM_TIME, 0, a => _ShowSticker());
            _splashImage.RunAnimationAction(_splashFadeOut);
        }

        private void _ShowSticker()
        {
            _substrateFadeIn = new FadeTo(ANIM_TIME, 1);
            _substrateImage.RunAnimationAction(_substrateFadeIn);
            _stickersWnd.Show();
            _stickersWnd.Alpha = 0;
            _stickerFadeIn = new FadeTo(ANIM_TIME, 1, a => _StickerShowFinished());
            _stickersWnd.RunAnimationAction(_stickerFadeIn);
        }

        private void _StickerShowFinished()
        {
            // From here, touches are accepted again.
            _isAnimating = false;
            _ProcessTopSticker();
        }

        private bool _isStickersMovedLeft;


        /// <summary>
        /// The next sticker: a consumable goes to the box, a piece of a big sticker waits to be
        /// dragged onto it; once none is left a tap closes the window.
        /// </summary>
        private void _ProcessTopSticker()
        {
            if (_stickerContainer.CountQueue == 0)
            {
                _tapToContinue.Show();
                // Achievements unlocked during the opening are queued only now, in the order they
                // arrived, and the list is emptied.
                _achievementInfos.ForEach(_infoQueue.Add);
                _achievementInfos.Clear();
                return;
            }
            var sticker = _stickerContainer.Peek();
            // Consumables go straight to the box without a touch; every other type waits for a
            // drag.
            if (sticker.Sticker.Type == StickerType.Consumable)
                _ProcessConsumableSticker(sticker);
            else
                _ShowLeftPart(sticker.Sticker);
        }

        /// <summary>
        /// The big sticker the piece belongs to shows beside the stickers, with the pieces of this
        /// booster still covered; the stickers move left to make room once. The hint to drag shows
        /// until the first piece is placed.
        /// </summary>
        private void _ShowLeftPart(Sticker s)
        {
            if (!_isStickersMovedLeft)
            {
                _isStickersMovedLeft = true;
                // Moves the stickers and their substrate together, so the block's left edge ends
                // 30 from the window's. For example, X 400 gives a shift of 370. This happens once
                // per window.
                var shift = new Vector2(_stickersWnd.X - STICKERS_OFFSET * 2, 0);
                _stickersWnd.Position -= shift;
                _substrateImage.Position -= shift;
            }
            var toPlace = new List<Sticker>();
            // Every queued piece of the same big sticker, including the front one, stays covered
            // on the new image through the two-argument constructor.
            foreach (var image in _stickerContainer.Queued)
                if (image.Sticker.BigSticker == s.BigSticker)
                    toPlace.Add(image.Sticker);
            // A new image is made for each big sticker. _OnStickerCollectionImageAnimationFinished
            // removes it when the next sticker belongs elsewhere.
            _bigStickerImage = new BigStickerImage(s.BigSticker, toPlace);
            // The next sticker's BigSticker is compared with this Tag to decide whether the image
            // stays.
            _bigStickerImage.Tag = s.BigSticker;
            AddChild(_bigStickerImage);
            _bigStickerImage.SetPosition(_stickersWnd.Width / 2 - BigStickerImage.SIZE.X / 2 + STICKERS_OFFSET * 2, 0, WindowHAlign.Center, WindowVAlign.Center);
            _bigStickerImage.AnimationFinished += _OnStickerCollectionImageAnimationFinished;
            _bigStickerImage.StickerCollectionOpenAnimationStarted += _OnStickerCollectionOpenAnimationStarted;
            _hint.Hide();
            // Later pieces get no hint.
            if (!_isFirstNonconsumableSticker)
                return;
            _dragSticker.Show();
            _dragSticker.Alpha = 0;
            _hintFadeIn = new FadeTo(ANIM_TIME, 1);
            _dragSticker.RunAnimationAction(_hintFadeIn);
        }

        private const int STICKERS_OFFSET = 15;
        private StickerContainer _stickerContainer;


        void _OnTouchEvent(Window sender, Touch touch)
        {
            // Touches are ignored while anything animates.
            if (_isAnimating)
                return;
            switch (touch.State)
            {
                case TouchState.Pressed:
                    _TouchPressed(touch);
                    break;
                case TouchState.Moved:
                    _TouchMoved(touch);
                    break;
                case TouchState.Released:
                    _TouchReleased(touch);
                    break;
            }
        }

        private BigStickerImage _bigStickerImage;
        private Label _hint;
        private Label _tapToContinue;
        private Label _dragSticker;
        private UiRectangle _whiteRect;

        /// <summary>
        /// A tap closes the window once every sticker is out and no info is shown; a press on the
        /// piece waiting for its big sticker picks it up.
        /// </summary>
        private void _TouchPressed(Touch touch)
        {
            if (IsFinished)
            {
                // The window waits while an achievement info is open, so it closes on the first
                // tap after the last info has gone.
                if (_infoQueue.IsEmpty)
                    Close();
                return;
            }
            // Only the front piece can be picked up, and only while a big sticker image is shown.
            if (_bigStickerImage != null && _stickerContainer.CountQueue > 0 && _stickerContainer.Peek().ContainsPoint(touch.Position))
                _ProcessNonConsumableSticker(_stickerContainer.Peek(), touch);
        }

        private void _ProcessConsumableSticker(Image sticker)
        {
            // The box raises AnimationFinished once the sticker is in, and that moves the queue
            // on.
            _isAnimating = true;
            _stickerBox.Animate(sticker);
        }

        private void _ProcessNonConsumableSticker(StickerImage sticker, Touch touch)
        {
            _isStickerDragging = true;
            // Both start positions are kept, so the piece follows the touch by the same offset. A
            // piece at (100, 200), touched at (150, 260) and dragged to (450, 300), ends at (400,
            // 240).
            _dragStart = sticker.Position;
            _dragTouchStart = touch.Position;
            sticker.BringToFront();
        }

        private Vector2 _dragStart;
        private Vector2 _dragTouchStart;

        private void _TouchMoved(Touch touch)
        {
            if (_isStickerDragging)
                _stickerContainer.Peek().Position = _dragStart + touch.Position - _dragTouchStart;
        }

        /// <summary>
        /// A piece dropped on its big sticker is placed there; dropped elsewhere it goes back.
        /// </summary>
        private void _TouchReleased(Touch touch)
        {
            if (!_isStickerDragging)
                return;
            _isStickerDragging = false;
            // The drop counts anywhere on the big sticker image, not just on the piece's own
            // rectangle. Dropped elsewhere, the piece eases back to its start and the queue stays
            // as it is.
            if (_bigStickerImage.ContainsPoint(touch.Position))
                _NonconsumableStickerReleased();
            else
                _stickerContainer.Peek().RunAnimationAction(new MoveToEasing(_stickerContainer.Peek(), _dragStart, ANIM_TIME, null));
        }

        private StickerBoxImage _stickerBox;

        private bool _isFirstNonconsumableSticker;

        private void _NonconsumableStickerReleased()
        {
            // Touch stays blocked until the big sticker image raises AnimationFinished.
            _isAnimating = true;
            var sticker = _stickerContainer.Peek();
            // The drag hint fades out after the first placed piece and is not shown again.
            if (_isFirstNonconsumableSticker)
            {
                _isFirstNonconsumableSticker = false;
                _hintFadeOut = new FadeTo(ANIM_TIME, 0, a => _dragSticker.Hide());
                _dragSticker.RunAnimationAction(_hintFadeOut);
            }
            // The piece image and its Sticker are passed together: the image fades, and the
            // Sticker selects the rectangle to uncover.
            _bigStickerImage.Animate(sticker, sticker.Sticker);
        }

        /// <summary>
        /// The piece is in place: the next piece of the same big sticker waits to be dragged,
        /// anything else comes in place of the big sticker, which stays once all are out.
        /// </summary>
        private void _OnStickerCollectionImageAnimationFinished()
        {
            // The front sticker moves from the queue of stickers to give to the stack of those
            // given.
            _stickerContainer.Push(_stickerContainer.Dequeue());
            _isAnimating = false;
            var next = _stickerContainer.CountQueue > 0 ? _stickerContainer.Peek().Sticker : null;
            // If the next piece belongs to the same big sticker, the image stays and input waits
            // for the next drag. _ProcessTopSticker is not called, so the drag hint does not come
            // back.
            if (next != null && next.BigSticker == _bigStickerImage.Tag)
                return;
            // With no sticker left, the image stays on screen beside the tap to continue.
            if (next != null)
            {
                _bigStickerImage.AnimationFinished -= _OnStickerCollectionImageAnimationFinished;
                _bigStickerImage.StickerCollectionOpenAnimationStarted -= _OnStickerCollectionOpenAnimationStarted;
                RemoveChild(_bigStickerImage);
                _bigStickerImage = null;
            }
            _ProcessTopSticker();
        }

        /// <summary>
        /// The big sticker is complete.
        /// </summary>
        private void _OnStickerCollectionOpenAnimationStarted()
        {
            _dragSticker.Hide();
            // The label's text is set from the "big_sticker_completed" key, and the label is
            // placed again because its width changes with the text.
            _hint.Text = "big_sticker_completed";
            _hint.SetPosition(0, MenuPresets.ButtonsTitleOffset, WindowHAlign.Center, WindowVAlign.Top);
            _hint.Show();
        }

        private void _OnStickerBoxAnimationFinished()
        {
            // The consumable's turn ends like a placed piece: it moves to the stack, touch is
            // freed, and the next sticker is processed.
            _stickerContainer.Push(_stickerContainer.Dequeue());
            _isAnimating = false;
            _ProcessTopSticker();
        }


        #region Subscriptions

        public void Dispose()
        {
            Unsubscribe();
            // The box's handler is removed only here, not in Unsubscribe, so hiding the window
            // keeps it.
            if (_stickerBox != null)
                _stickerBox.AnimationFinished -= _OnStickerBoxAnimationFinished;
        }

        /// <summary>
        /// Made before the booster opens, so the achievements its stickers unlock are told.
        /// </summary>
        public void Subscribe()
        {
            _stub.WindowClosed += _OnStubWindowClosed;
            _infoQueue.InfoWindowClosed += _OnInfoWindowClosed;
            // Every achievement unlocked while subscribed is collected, not only those caused by
            // this booster.
            GCS.AchievementService.AchievementUnlocked += _OnAchievementUnlocked;
        }

        /// <summary>
        /// The tap on the stub opens the booster.
        /// </summary>
        void _OnStubWindowClosed(Window window)
        {
            // Self-removing, so the opening starts only once.
            _stub.WindowClosed -= _OnStubWindowClosed;
            _isAnimating = true;
            // The first step: the booster shrinks to 0.8 about its centre over 0.3 s.
            _boosterScaleDown = new ScaleTo(ANIM_TIME, 0.8f, a => _AnimationScaleDownFinished());
            _ScaleAboutCentre(_boosterImage, _boosterScaleDown);
        }

        /// <summary>
        /// The achievements the stickers unlock, told once every sticker is out.
        /// </summary>
        private readonly List<InfoImage> _achievementInfos = new List<InfoImage>();

        /// <summary>
        /// An achievement the stickers unlock is told, by its name, over the window once they are
        /// all out.
        /// </summary>
        void _OnAchievementUnlocked(Achievement ach)
        {
            var info = new InfoImage();
            // The info's lines are the "achievement_unlocked" key and the achievement's Id.
            MenuDialogs.AddLines(info, new[] { "achievement_unlocked", ach.Id });
            _achievementInfos.Add(info);
        }

        /// <summary>
        /// The tap to continue shows again once the infos are closed.
        /// </summary>
        void _OnInfoWindowClosed(Window window)
        {
            // Keeps the tap-to-continue label above what the info queue left on screen.
            if (IsFinished)
                _tapToContinue.BringToFront();
        }

        public void Unsubscribe()
        {
            _stub.WindowClosed -= _OnStubWindowClosed;
            _infoQueue.InfoWindowClosed -= _OnInfoWindowClosed;
            GCS.AchievementService.AchievementUnlocked -= _OnAchievementUnlocked;
        }

        #endregion Subscriptions

        #region Stickers Window stuff

		/// <summary>
		/// The queue holds the stickers still to hand out and the stack holds those handed out.
		/// Peek and Dequeue throw on an empty Queue, so callers check CountQueue first.
		/// </summary>
		class StickerContainer
		{
			private Queue<StickerImage> _queue;
			private Stack<StickerImage> _stack;

			public StickerContainer()
			{
				_queue = new Queue<StickerImage>();
				_stack = new Stack<StickerImage>();
			}
			
			public void Enqueue(StickerImage s)
			{
				_queue.Enqueue(s);
			}
			
			public StickerImage Dequeue()
			{
				return _queue.Dequeue();
			}
			
			public StickerImage Peek()
			{
				return _queue.Peek();
			}
			
			/// <summary>
			/// Enumerated in queue order without removing anything.
			/// </summary>
			public IEnumerable<StickerImage> Queued { get { return _queue; } }
			
			public void Push(StickerImage s)
			{
				_stack.Push(s);
			}
			
			public void Clear()
			{
				_queue.Clear();
				_stack.Clear();
			}
			
			public int CountStack
			{
				get {  return _stack.Count; }
			}
			
			public int CountQueue { get {return _queue.Count; } }
		}

        #endregion

        #region Click stub


        /// <summary>
        /// The modal stub shown before the booster opens. Its WindowClosed is the signal that
        /// OpenBoosterWindow waits for.
        /// </summary>
        private class ClickStub : ClosableModalWindow
        {
            private Image _img;
            private Image _now;
            private Image _splash;
            private FadeTo _splashFadeOut;
            private bool _animFinished;

            public ClickStub()
                : base("ClickStub")
            {
            }

            /// <summary>
            /// The booster, with the "now" badge growing and shrinking, over a splash that fades;
            /// a tap once it has faded closes the stub.
            /// </summary>
            public void Setup(Booster b)
            {
                _img = new Image("boosters/" + b.BoosterImageName);
                _img.FixedSize = BOOSTER_SIZE;
                AddChild(_img);
                _img.PlaceInCenterOfParent();
                _now = new Image("boosters/open_now.png");
                AddChild(_now);
                // The "now" badge's centre sits on the booster's top-right corner.
                _now.Position = new Vector2(_img.Right - _now.Width / 2, _img.Y - _now.Height / 2);
                var label = new Label(MenuPresets.Font28, "tap_to_open");
                label.NormalTextColor = Color.White;
                AddChild(label);
                label.SetPosition(0, MenuPresets.ButtonsTitleOffset, WindowHAlign.Center, WindowVAlign.Bottom);
                _splash = new Image("boosters/splash.png");
                _splash.FixedSize = Size;
                AddChild(_splash);
                TouchEvent += _OnTouchEvent;
                Shown += _OnShown;
                Hidden += _OnHidden;
            }


            private ScaleTo _scaleUp;
            private ScaleTo _scaleDown;

            void _OnTouchEvent(Window sender, Touch touch)
            {
                // Taps are ignored until the splash has faded; after that, the window closes when
                // a touch is released.
                if (_animFinished && touch.State == TouchState.Released)
                    Close();
            }

            private void _OnShown(Window window)
            {
                _splashFadeOut = new FadeTo(ANIM_TIME, 0, a => _animFinished = true);
                _splash.RunAnimationAction(_splashFadeOut);
                _Pulse();
            }

            private void _Pulse()
            {
                // The pulse loops up and down while both fields are set. Each step checks its
                // field before starting the next one.
                _scaleUp = new ScaleTo(ANIM_TIME, 1.2f, a =>
                {
                    _scaleDown = new ScaleTo(ANIM_TIME, 1, b => { if (_scaleDown != null) _Pulse(); });
                    if (_scaleUp != null)
                        _ScaleAboutCentre(_now, _scaleDown);
                });
                _ScaleAboutCentre(_now, _scaleUp);
            }

            private void _OnHidden(Window window)
            {
                // Stops whichever scale is running and clears both fields, so any pending callback
                // finds null and starts nothing more.
                if (_scaleUp != null)
                    _scaleUp.Stop();
                if (_scaleDown != null)
                    _scaleDown.Stop();
                _scaleUp = null;
                _scaleDown = null;
            }
        }

        private ClickStub _stub;

        #endregion
    }
}
