/*
 * Shows a race result by building on PlayerInfoPlate. Setup adds the car and colours the border
 * for a win or a loss. SetTime shows the time at the bottom as whole seconds in a large font
 * followed by milliseconds in a smaller one. Animate grows the plate from half size.
 */
using System;
using Ixrivan.Engine;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using ParkingMania.Services.Friends;
using ParkingMania.Services.GameContent;
using Microsoft.Xna.Framework;
using Ixrivan.Engine.Animation;

namespace ParkingMania.Menu.MenuWindows
{
    public class RaceCompleteInfoPlate : PlayerInfoPlate
    {
        public RaceCompleteInfoPlate(bool isCurrentUser, bool isWin = false)
            : base(isCurrentUser, isWin)
        {
        }

        public void Setup(Friend user, Car car, bool isWin)
        {
            SetupWithCar(user, car);
            // Sets the border colour for any player, while the base constructor colours it only
            // for the local player.
            SetAvaBorderColor(isWin);
        }

        public void SetTime(TimeSpan time, bool showPlus)
        {
            // Both labels are made on the first call and reused after.
            _timeSec = _timeSec ?? _AddTimeLabel(MenuPresets.Font28);
            _timeMs = _timeMs ?? _AddTimeLabel(MenuPresets.Font18);
            // The cast drops the fraction: 12.345 s with showPlus gives "+12" and ".345".
            _timeSec.Text = (showPlus ? "+" : "") + (int)time.TotalSeconds;
            _timeMs.Text = "." + time.Milliseconds.ToString("000");
            // The seconds end at the plate's middle and the milliseconds start there, so the
            // decimal point sits centred.
            _timeSec.SetPosition(Width / 2 - _timeSec.Width, MenuPresets.SlicedButtonOffset, WindowHAlign.Left, WindowVAlign.Bottom);
            // The milliseconds' bottom lines up with the seconds' bottom, though the font is
            // smaller.
            _timeMs.Position = new Vector2(_timeSec.Right, _timeSec.Bottom - _timeMs.Height);
        }

        /// <summary>
        /// The plate grows into place.
        /// </summary>
        public void Animate()
        {
            Scale = 0.5f;
            RunAnimationAction(new ScaleTo(0.3f, 1f));
        }

        private Label _AddTimeLabel(string font)
        {
            var label = new Label(font, string.Empty);
            label.NormalTextColor = Color.White;
            AddChild(label);
            return label;
        }

        public override void Dispose()
        {
            base.Dispose();
        }

        private Label _timeSec;
        private Label _timeMs;
    }
}
