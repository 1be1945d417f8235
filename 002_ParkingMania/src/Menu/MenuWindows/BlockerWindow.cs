/*
 * Modal overlay that dims the menu, shows a message on a plate and swallows every tap. It starts
 * hidden. Each Show starts a repeating 0.8 s timer whose ticks redraw the text, with an optional
 * cycle of one to three trailing dots, and resize and centre the plate around it. A tap or the
 * back key hides the overlay only after SetCloseOnTap has been called. Hide stops the timer and,
 * when a RootWindow is the parent, removes the window from its modal windows.
 */
using System;
using Ixrivan.Engine;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Services;
using Ixrivan.Engine.Services.Render2D.Nodes;
using Ixrivan.Engine.Services.Schedule;
using Microsoft.Xna.Framework;

namespace ParkingMania.Menu.MenuWindows
{
    public sealed class BlockerWindow : Window, IDisposable, IGuiMenu, IBackKeyHandler
    {
        private Button _button;
        private ColorSprite _backSprite;
        private Label _textLabel;
        private SlicedImage _textPlate;
        private string _text;
        private bool _showDots;
        private ScheduleEntry _timer;
        private bool _closeOnTap;
        private int _dotsNum;

        public BlockerWindow(string text, bool showDots = false)
            :
                base("BlockerWindow")
        {
            Size = new Vector2(PlatformPreferences.MenuWidth, PlatformPreferences.MenuHeight);
            var backColor = Color.Black;
            backColor.A = 173;
            _backSprite = new ColorSprite(backColor);
            _backSprite.Alpha = 0.1f;
            _backSprite.Size = Size;
            _backSprite.Position = Vector2.Zero;
            AddRenderNode(_backSprite);

            // The button covers the window, so that every tap reaches this window.
            _button = new Button(Size, Vector2.Zero, "BlockerButton");
            _button.Pressed += (button) => _OnClicked(this);

            // The text stands on a plate of its size.
            _textPlate = new SlicedImage(MenuPresets.SlicedButtonName, Vector2.Zero, MenuPresets.SlicedButtonOffset, MenuPresets.InfoImageColor);
            AddChild(_textPlate);
            // The plate stays hidden until the first timer tick sizes it, so an empty plate is
            // never drawn.
            _textPlate.IsVisible = false;
            _textLabel = new Label(MenuPresets.Font28, string.Empty);
            _textLabel.NormalTextColor = Color.White;
            AddChild(_textLabel);
            AddChild(_button);
            _text = text;
            _closeOnTap = false;
            _showDots = showDots;

            // Runs the overridden Hide while _timer is still null, so nothing is unscheduled.
            Hide();
        }

        #region IDisposable Members

        public new void Dispose()
        {
            // Only stops the timer; a window never shown has no timer to stop.
            if (_timer != null)
                _timer.Unschedule();
        }

        #endregion

        #region IGuiMenu Members

        Window[][] IGuiMenu.GuiMenuItems
        {
            get { return new[] { new Window[] { _button } }; }
        }

        #endregion

        #region IGuiMenuBase Members

        Window IGuiMenuBase.GuiMenuItem
        {
            get { return _button; }
        }

        #endregion

        public string Text
        {
            // Stored only; the label shows the new text at the next timer tick.
            set
            {
                _text = value;
            }
        }

        public void SetCloseOnTap()
        {
            _closeOnTap = true;
        }

        private void _OnClicked(Window window)
        {
            // Until SetCloseOnTap is called, taps and the back key are swallowed and the overlay
            // stays up.
            if (_closeOnTap == true)
                this.Hide();
        }

        /// <summary>
        /// Back does what a tap does.
        /// </summary>
        public bool OnBackKeyPressed()
        {
            _OnClicked(this);
            return true;
        }


        public override void Show()
        {
            base.Show();

            // Each Show schedules a new 0.8 s repeating timer. Ticks missed in a stall fire one
            // per update.
            if (_timer != null)
                _timer.Unschedule();
            _timer = GE.SchedulerService.AddLooped(
                    TimeSpan.FromSeconds(0.8f),
                    0,
                    _Update);
        }

        /// <summary>
        /// A hidden overlay leaves the screen.
        /// </summary>
        public override void Hide()
        {
            base.Hide();

            if (_timer != null)
                _timer.Unschedule();
            var root = Parent as RootWindow;
            if (root != null)
                root.RemoveModalWindow(this);
        }

        private void _Update()
        {
            string dot = "";
            if (_showDots)
            {
                // The dot count cycles 1, 2, 3, 1: from 0 it becomes 1, and at 3 it wraps to 0
                // before the increment. So with the text "Wait" the ticks show "Wait.", "Wait..",
                // "Wait...", "Wait.".
                if (_dotsNum == 3)
                    _dotsNum = 0;
                _dotsNum += 1;

                for (int i = 0; i < _dotsNum; ++i)
                    dot += ".";
            }

            _textLabel.Text = _text + dot;
            _textLabel.PlaceInCenterOfParent();
            // The plate exceeds the label by four slice offsets on each axis. With an offset of 10
            // and a 200 by 40 label, the plate is 240 by 80.
            _textPlate.Size = _textLabel.Size + new Vector2(4 * MenuPresets.SlicedButtonOffset, 4 * MenuPresets.SlicedButtonOffset);
            _textPlate.PlaceInCenterOfParent();
            _textPlate.IsVisible = true;
        }
    }
}
