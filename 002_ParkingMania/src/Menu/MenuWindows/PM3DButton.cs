/*
 * Makes a button the size of a white image laid over it that blinks. After a 1.5 s pause the white
 * fades from 0.14 to 0, and 0.14 s later it fades back to 0.14 over 0.31 s; that fade's callback
 * calls _Blink again, which starts the next pause. The same two FadeTo objects are reused on every
 * cycle. Dispose stops the pending scheduled step and sets a flag that ends the loop.
 */
using System;
using Ixrivan.Engine;
using Ixrivan.Engine.Animation;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Services.Schedule;
using Microsoft.Xna.Framework;

namespace ParkingMania.Menu.MenuWindows
{
    //================================================================================
    public class PM3DButton : Button, IDisposable
    {
        public PM3DButton()
        {
            _white = new Image("white");
            // The button takes the white image's size.
            Width = _white.Width;
            Height = _white.Height;
            AddElement(_white);
            _fadeIn = new FadeTo(0.14f, 0);
            // The callback calls _Blink again, which closes the loop.
            _fadeOut = new FadeTo(0.31f, 0.14f, (e) => _Blink());

            // The white starts at 0.14, the level that _fadeOut returns it to.
            _white.Alpha = 0.14f;
            _Blink();
        }

        /// <summary>
        /// The pause between two blinks.
        /// </summary>
        static readonly TimeSpan BLINK_PAUSE = TimeSpan.FromSeconds(1.5);

        bool _isDisposed;

        public Image _white;
        public FadeTo _fadeIn;
        public FadeTo _fadeOut;

        #region IDisposable implementation

        //========================================================================
        public void Dispose()
        {
            if (_timer != null)
                _timer.NotNeeded = true;
            _isDisposed = true;
        }
        //========================================================================

        #endregion

        //========================================================================
        /// <summary>
        /// After a pause the flash dims out in _fadeIn's time, then _fadeOut brings it back.
        /// </summary>
        void _Blink()
        {
            // After Dispose the loop ends here on the next fade's callback.
            if (_isDisposed)
                return;
            _timer = GE.SchedulerService.Add(BLINK_PAUSE, () =>
            {
                _white.RunAnimationAction(_fadeIn);
                // The second step comes 0.14 s later, the length of the fade to 0, so the fade
                // back starts as the dimming ends.
                _timer = GE.SchedulerService.Add(TimeSpan.FromSeconds(0.14), () => _white.RunAnimationAction(_fadeOut));
            });
        }
        //========================================================================

        ScheduleEntry _timer;
    }
    //================================================================================
}
