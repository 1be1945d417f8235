/*
 * Full-screen button that blocks the menu behind a dark veil while an in-app operation runs. It
 * shows a grey label with a blinking cursor to its right. The labels are built anew on each Show
 * and removed on Hide, and the engine's per-frame Update drives the blink only while they exist.
 */
using System;
using Ixrivan.Engine;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Services;
using ParkingMania.Services.Data;
using Ixrivan.Engine.Animation;
using Ixrivan.Engine.Services.Render2D.Nodes;
using Ixrivan.Engine.Services.Schedule;
using Microsoft.Xna.Framework;
using ParkingMania.Model;
using Ixrivan.Engine.Services.Trigger;
using ParkingMania.Services.Controls;
using System.Collections.Generic;

namespace ParkingMania.Menu.MenuWindows
{
    class InAppUIBlockerWindow : Button
    {
        private Label _text;
        private Label _cursor;

        private List<string> _loadingSymbols;
        private const double ANIM_TIME_MS = 500;
        private const float BKG_ALPHA = 0.6f;
        private double _timeSpanMs;
        private int _index;

        /// <summary>
        /// The blocker covers the menu space over a darkened menu and takes every touch.
        /// </summary>
        public InAppUIBlockerWindow()
            : base(new Vector2(PlatformPreferences.MenuWidth, PlatformPreferences.MenuHeight), Vector2.Zero, "InAppUIBlockerWindow")
        {
            var bkg = new UiRectangle("bkg");
            bkg.Color = Color.Black;
            bkg.Alpha = BKG_ALPHA;
            bkg.Size = Size;
            // The veil does not take input, so touches reach this button rather than the
            // rectangle.
            bkg.IsHandlingInput = false;
            AddChild(bkg);
            Shown += OnShow;
            Hidden += OnHide;
            _loadingSymbols = new List<string> { "_", " " };
        }

        private void OnShow(Window window)
        {
            _text = new Label(MenuPresets.Font28, "in_app_loading");
            _text.NormalTextColor = new Color(110, 110, 110);
            AddChild(_text);
            _text.PlaceInCenterOfParent();

            _cursor = new Label(MenuPresets.Font28, null);
            _cursor.Text = "";
            _cursor.NormalTextColor = new Color(110, 110, 110);
            AddChild(_cursor);
            // Placed at the text's right edge and level with it, so the cursor trails the text.
            _cursor.Position = new Vector2(_text.Right, _text.Y);
        }

        /// <summary>
        /// After a Hide, Update must not run until the next Show, because _cursor has to exist for
        /// Update to work.
        /// </summary>
        private void OnHide(Window window)
        {
            RemoveChild(_cursor);
            RemoveChild(_text);
            // _text, not _cursor, is cleared, because _text is the value the Update override
            // checks.
            _text = null;
        }

        public void Update(GameTime gameTime)
        {
            _timeSpanMs += gameTime.ElapsedGameTime.TotalMilliseconds;

            if (_timeSpanMs > ANIM_TIME_MS)
            {
                // The counter restarts at zero and drops any excess, so each toggle needs just
                // over 500 ms. The index persists across shows and alternates the two symbols: 0
                // gives "_", 1 a space, 2 "_" again.
                _timeSpanMs = 0;
                _cursor.Text = _loadingSymbols[(_index++) % _loadingSymbols.Count];
            }
        }

        /// <summary>
        /// The cursor blinks while the blocker is shown, at the game's pace.
        /// </summary>
        public override void Update(TimeSpan totalGameTime)
        {
            base.Update(totalGameTime);
            if (_text != null)
                Update(ParkingManiaGame.Instance.GameTime);
        }
    }
}
