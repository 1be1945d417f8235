using System;
using Ixrivan.Engine;
using Ixrivan.Engine.Background;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Model;
using Ixrivan.Engine.Services;
using Ixrivan.Engine.Services.Render2D.Nodes;
using Ixrivan.Engine.Services.Resource;
using Ixrivan.Engine.Services.Schedule;
using FarseerPhysics;
using Microsoft.Devices;
using Microsoft.Xna.Framework;

namespace ParkingMania.Menu.MenuWindows
{
    /// <summary>
    /// Dimmed full-screen overlay that swallows taps while something loads, optionally with an
    /// animated "..." after its text.
    /// </summary>
    public sealed class BlockerWindow : Window, IDisposable, IGuiMenu, IBackKeyHandler
    {
        private Button _button;
        private ColorSprite _backSprite;
        private Label _textLabel;
        private string _text;
        private bool _showDots;
        private ScheduleEntry _timer;
        private bool _closeOnTap;
        private int _dotsNum;

        /// <summary>
        /// The window starts hidden; the text only shows up after Show, on the first timer tick.
        /// </summary>
        public BlockerWindow(string text, bool showDots = false)
            :
                base(IdGenerator.Next("MenuWindow"), false, Window.WindowType.Screen)
        {
            var backColor = Color.Black;
            // The backdrop is black with alpha 173 of 255, about 68% opaque, and then gets a
            // further sprite alpha of 0.1.
            backColor.A = 173;
            _backSprite = new ColorSprite(backColor);
            _backSprite.Alpha = 0.1f;
            _backSprite.FullDimensions = false;
            _backSprite.Dimensions = new Vector2(
                GC.SCREEN.X,
                GC.SCREEN.Y);
            // An empty sprite is the button's visual, and the dim backdrop hangs under it as a
            // child.
            var _backDummySprite = new StaticSprite(AtlasImage.Empty());
            _backSprite.ParentNode = _backDummySprite;

            _button = new Button(_backDummySprite, true);
            // 1000×1000 is a fixed hit area meant to cover the screen so that every tap reaches
            // this window.
            _button.Dimensions = new Vector2(1000, 1000);
            _button.Pressed += (button) => _OnClicked(this);

            _textLabel = new Label(GameContent.MessageBoardFont2);
            _textLabel.Color = Color.White;
            _textLabel.Pivot = new Vector2(0.5f, 0.5f);
            _textLabel.TextAlign = Label.TextAlignment.TopCenter;
            // The screen centre is converted to world units because the label is placed in
            // physics-world coordinates.
            _textLabel.Position = new Vector2(GC.SCREEN.X/2*PhysicsConstants.ScreenWidth2World, GC.SCREEN.Y/2*PhysicsConstants.ScreenWidth2World);
            AddChild(_textLabel);
            AddChild(_button);
            ParentNode = _backSprite;
            _text = text;
            _closeOnTap = false;
            _showDots = showDots;

            Hide();
        }

        #region IDisposable Members

        public new void Dispose()
        {
            // The timer is stopped after the base dispose, so a tick that comes later would still
            // reach _Update.
            base.Dispose();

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

        /// <summary>
        /// The setter only stores the new text; the label changes on the next 0.8 s tick.
        /// </summary>
        public string Text
        {
            set
            {
                _text = value;
            }
        }

        public void SetCloseOnTap()
        {
            _closeOnTap = true;
        }

        /// <summary>
        /// Unless SetCloseOnTap was called, a tap just keeps focus on the overlay, so input cannot
        /// fall through to what lies behind it.
        /// </summary>
        private void _OnClicked(Window window)
        {
            if (_closeOnTap == true)
                this.Hide();
            else
                this.Focus();
        }


        public override void Show()
        {
            base.Show();

            // Each Show schedules a new 0.8 s repeating timer. Missed ticks are dropped instead of
            // bunching up after a stall.
            _timer = ApplicationContext.Scheduler.ScheduleWithIntervalTimeSpan(
                    TimeSpan.FromSeconds(0.8f),
                    Repeat.ForeverDiscardMissed(),
                    x => _Update());
        }

        public override void Hide()
        {
            base.Hide();

            if (_timer != null)
                _timer.Unschedule();
        }

        /// <summary>
        /// Dots cycle 1, 2, 3, 1…: when the count reaches 3 it goes back to 0 and is then
        /// incremented, so the label never shows zero dots.
        /// </summary>
        private void _Update()
        {
            string dot = "";
            if (_showDots)
            {
                if (_dotsNum == 3)
                    _dotsNum = 0;
                _dotsNum += 1;

                for (int i = 0; i < _dotsNum; ++i)
                    dot += ".";
            }

            _textLabel.Text = _text + dot;
        }
    }
}
