/*
 * Builds the overlay for a level in play from a LevelModel and keeps it current. Update must be
 * called each frame with the elapsed time: it rewrites the time, coin and fine labels from the
 * model, then counts down two timers that clear the message and the hint. Fines come through the
 * FinesManager's FineReceived event, which raises a local count and shows a short message. Dispose
 * must be called to unhook that handler, because the subscription keeps this screen referenced by
 * the manager.
 */
using System;
using System.Collections.Generic;
using Ixrivan.Engine;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Services.Localization;
using Microsoft.Xna.Framework;
using ParkingMania.Gui.Hints;
using ParkingMania.Menu.MenuWindows;
using ParkingMania.Model;
using ParkingMania.States.Game;

namespace ParkingMania.Windows.GameWindows
{
    /// <summary>
    /// The screen of a level being played, over the level: the level's number, the time left,
    /// the coins collected, the fines, the hints and messages; the car's controls go at its
    /// bottom. Back asks to leave the level.
    /// </summary>
    public class GameScreen : RootWindow, IBackKeyHandler
    {
        private const float MARGIN = 40;
        private const float FINE_MESSAGE_SECONDS = 2;

        private readonly LevelModel _levelModel;
        private readonly FinesManager _finesManager;
        private readonly Label _levelLabel;
        private readonly Label _timeLabel;
        private readonly Label _coinsLabel;
        private readonly Label _finesLabel;
        private readonly Label _messageLabel;
        private readonly Image _hintImage;
        private readonly Label _hintLabel;
        private int _finesReceived;
        private Hint _hint;
        private readonly Queue<Hint> _hintsWaiting = new Queue<Hint>();
        /// <summary>
        /// Starts at zero, so the first ShowHint never queues. Once a hint ends, this keeps falling
        /// below zero, which still reads as no hint shown.
        /// </summary>
        private float _hintSecondsLeft;
        /// <summary>
        /// Infinity minus any elapsed time stays infinity, so the countdown never clears a message
        /// set through the Message setter.
        /// </summary>
        private float _messageSecondsLeft = float.PositiveInfinity;

        public GameScreen(LevelModel levelModel, FinesManager finesManager)
            : base("GameScreen")
        {
            _levelModel = levelModel;
            _finesManager = finesManager;
            Size = new Vector2(PlatformPreferences.MenuWidth, PlatformPreferences.MenuHeight);

            _levelLabel = _AddLabel(MenuPresets.Font28, string.Format(LocalizationService.GetText("level_n"), levelModel.LevelNum));
            _levelLabel.SetPosition(MARGIN, MARGIN, WindowHAlign.Left, WindowVAlign.Top);
            _timeLabel = _AddLabel(MenuPresets.Font28, string.Empty);
            _coinsLabel = _AddLabel(MenuPresets.Font25, string.Empty);
            _finesLabel = _AddLabel(MenuPresets.Font25, string.Empty);
            _messageLabel = _AddLabel(MenuPresets.Font28, string.Empty);
            _hintImage = new Image();
            AddChild(_hintImage);
            _hintLabel = _AddLabel(MenuPresets.Font25, string.Empty);

            _finesManager.FineReceived += _OnFineReceived;
            // Fills and places the labels once before the first frame. With zero elapsed no timer
            // moves, and the hint stays hidden because its timer is zero.
            Update(TimeSpan.Zero);
        }

        /// <summary>
        /// The player asks to leave the level.
        /// </summary>
        public event Action LeaveRequested = delegate { };

        /// <summary>
        /// What happens in the level, in the middle of the screen, until it is taken away (null).
        /// </summary>
        public string Message
        {
            set { ShowMessage(value, float.PositiveInfinity); }
        }

        public void ShowMessage(string text, float seconds)
        {
            _messageLabel.Text = text ?? string.Empty;
            _messageLabel.SetPosition(0, -200, WindowHAlign.Center, WindowVAlign.Center);
            // A later call replaces both the text and the timer. So a short fine message cuts off
            // an unending Message, and that message does not come back afterwards.
            _messageSecondsLeft = seconds;
        }

        /// <summary>
        /// Shows the hint for its cooldown, in seconds. One of the kind being shown (achievements
        /// unlocked together) waits for its end; another kind takes its place.
        /// </summary>
        public void ShowHint(Hint hint)
        {
            // _hint is always set before the timer can become positive, so it is not null here.
            // For example, hint P with cooldown 3 is showing and another P arrives 1 s later: the
            // new one waits, and Update shows it after the first's 3 s. A hint with another
            // picture replaces the current one at once, and the queue waits until that hint ends.
            if (_hintSecondsLeft > 0 && _hint.PictureName == hint.PictureName)
            {
                _hintsWaiting.Enqueue(hint);
                return;
            }
            _hint = hint;
            _hintImage.Picture = GE.ImageManager[hint.PictureName];
            _hintImage.IsVisible = true;
            _hintLabel.Text = hint.HintInfo;
            _hintImage.SetPosition(MARGIN, _levelLabel.Bottom + MARGIN, WindowHAlign.Left, WindowVAlign.Top);
            // Centres the text on the image vertically. An image 100 high with a label 40 high
            // puts the label 30 below the image's top. The text is set first so the label's height
            // matches it.
            _hintLabel.SetPosition(_hintImage.Right + MARGIN / 2, _hintImage.Y + (_hintImage.Height - _hintLabel.Height) / 2, WindowHAlign.Left, WindowVAlign.Top);
            _hintSecondsLeft = hint.CooldownSeconds;
        }

        public void Update(TimeSpan elapsed)
        {
            float timeLeft = _levelModel.TimeLeft;
            // Infinite time shows nothing. Otherwise the seconds are rounded up, so 2.1 left shows
            // 3.
            _timeLabel.Text = float.IsInfinity(timeLeft) ? string.Empty : ((int)Math.Ceiling(timeLeft)).ToString();
            _timeLabel.SetPosition(0, MARGIN, WindowHAlign.Center, WindowVAlign.Top);
            // Collected is total minus left: 10 coins with 3 left gives 7 and 10.
            _coinsLabel.Text = string.Format(LocalizationService.GetText("coins_left"), _levelModel.CoinsTotalCount - _levelModel.CoinsLeftCount, _levelModel.CoinsTotalCount);
            _coinsLabel.SetPosition(MARGIN, MARGIN, WindowHAlign.Right, WindowVAlign.Top);
            _finesLabel.Text = string.Format(LocalizationService.GetText("fines_n"), _finesReceived);
            _finesLabel.SetPosition(MARGIN, _coinsLabel.Bottom + MARGIN / 2, WindowHAlign.Right, WindowVAlign.Top);
            _hintSecondsLeft -= (float)elapsed.TotalSeconds;
            _messageSecondsLeft -= (float)elapsed.TotalSeconds;
            // Runs before the hide check below, so a waiting hint replaces an expired one in the
            // same frame, with no hidden frame between them. A queued hint with a cooldown of zero
            // or less is shown and hidden in this same call.
            if (_hintSecondsLeft <= 0 && _hintsWaiting.Count > 0)
                ShowHint(_hintsWaiting.Dequeue());
            if (_messageSecondsLeft <= 0)
                _messageLabel.Text = string.Empty;
            if (_hintSecondsLeft <= 0)
            {
                _hintImage.IsVisible = false;
                _hintLabel.Text = string.Empty;
            }
        }

        public bool OnBackKeyPressed()
        {
            // Always reports the key as handled. Leaving is up to LeaveRequested's subscribers,
            // and the empty default delegate makes the call work when there are none.
            LeaveRequested();
            return true;
        }

        public void Dispose()
        {
            _finesManager.FineReceived -= _OnFineReceived;
        }

        private Label _AddLabel(string font, string text)
        {
            var label = new Label(font, text);
            label.NormalTextColor = Color.White;
            AddChild(label);
            return label;
        }

        private void _OnFineReceived(FineCause cause)
        {
            _finesReceived++;
            // The key is "fine_" followed by the cause's enum name, so every FineCause value needs
            // such a localization key.
            ShowMessage(LocalizationService.GetText("fine_" + cause), FINE_MESSAGE_SECONDS);
        }
    }
}
