using Ixrivan.Engine;
using Ixrivan.Engine.Background;
using Ixrivan.Engine.Components;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Services;
using ParkingMania.Services.Crawler;
using ParkingMania.Services.Data;
using Ixrivan.Engine.Model;
using Ixrivan.Engine.Animation;
using Ixrivan.Engine.Services.Render2D.Nodes;
using Ixrivan.Engine.Services.Resource;
using Ixrivan.Engine.Services.Schedule;
using Microsoft.Xna.Framework;
using ParkingMania.Model;
using Ixrivan.Engine.Services.Trigger;
using ParkingMania.Services.Controls;
using System.Collections.Generic;

namespace ParkingMania.Menu.MenuWindows
{
    /// <summary>
    /// Loading overlay that builds its labels on Show and removes them on Hide; the owner must call
    /// Update each frame to blink the cursor.
    /// </summary>
    class InAppUIBlockerWindow : Button
    {
        private Label _text;
        private Label _dots;

        private List<string> _loadingSymbols;
        private const double ANIM_TIME_MS = 500;
        private double _timeSpanMs;
        private int _index;

        public InAppUIBlockerWindow()
        {
            Shown += OnShow;
            Hidden += OnHide;
            // The two symbols alternate, so the label blinks between "_" and a blank.
            _loadingSymbols = new List<string> { "_", " " };
        }

        private void OnShow(Window window)
        {
            _text = new Label(GameContent.MenuFont20pt);
            _text.Text = GameContent.TextResource["Global/InAppLoading"];
            _text.Color = new Color(110, 110, 110);
            _text.ClipPolyLine = true;
            _text.TextAlign = Label.TextAlignment.TopLeft;
            AddChild(_text);

            _dots = new Label(GameContent.MenuFont20pt);
            _dots.Text = "";
            _dots.Color = new Color(110, 110, 110);
            _dots.ClipPolyLine = true;
            _dots.TextAlign = Label.TextAlignment.TopLeft;
            AddChild(_dots);
        }

        /// <summary>
        /// After a Hide, Update must not run until the next Show, because _dots has to exist for
        /// Update to work.
        /// </summary>
        private void OnHide(Window window)
        {
            RemoveChild(_dots);
            DisposeNow();
            RemoveChild(_text);
            _text = null;
        }

        /// <summary>
        /// Every time more than 500 ms has piled up, the symbol moves on one step. The counter
        /// resets to 0, so time beyond 500 ms is dropped.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            _timeSpanMs += gameTime.ElapsedGameTime.TotalMilliseconds;

            if (_timeSpanMs > ANIM_TIME_MS)
            {
                _timeSpanMs = 0;
                _dots.Text = _loadingSymbols[(_index++) % _loadingSymbols.Count];
            }
        }
    }
}
