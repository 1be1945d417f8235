/*
 * Tests that FadeTo moves a window's alpha over its duration and calls back once, and that a
 * disposed AnimationStorage holds no animations.
 */
using System;
using Ixrivan.Engine.Animation;
using Ixrivan.Engine.Gui;
using Microsoft.Xna.Framework;
using Xunit;

namespace ParkingMania.Tests
{
    public class AnimationTests
    {
        /// <summary>
        /// Total time stays zero; only the elapsed part carries each step's length.
        /// </summary>
        private static GameTime _Frame(double seconds)
        {
            return new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(seconds));
        }

        [Fact]
        public void FadeToReachesItsEndValueAtItsDurationAndCallsBackOnce()
        {
            var manager = new AnimationManager(null);
            var window = new Window();
            var finished = 0;
            window.RunAnimationAction(new FadeTo(0.5f, 0.2f, (action) => finished++));

            // A played action starts with the manager's next update.
            manager.Update(_Frame(0.25));
            Assert.Equal(1f, window.Alpha);
            manager.Update(_Frame(0.25));
            // After one more 0.25 s step the 0.5 s fade is halfway: 1 + (0.2 - 1) × 0.5 = 0.6.
            Assert.Equal(0.6f, window.Alpha, 3);
            manager.Update(_Frame(0.25));
            // The third update reaches the full 0.5 s. The fourth checks that the end value holds
            // and that the callback is not repeated.
            manager.Update(_Frame(0.25));
            Assert.Equal(0.2f, window.Alpha, 3);
            Assert.Equal(1, finished);
        }

        [Fact]
        public void DisposedStorageLetsItsAnimationsGo()
        {
            var storage = new AnimationStorage(null);
            storage.Add("fade", new AnimationBase<float>(TimeSpan.FromSeconds(1), MathHelper.Lerp));
            storage.Dispose();
            Assert.Null(storage.Get<float>("fade"));
        }
    }
}
