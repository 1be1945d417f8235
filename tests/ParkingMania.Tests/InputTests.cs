/*
 * Drives InputService through MonoGame's static list of pressed keys. The constructor reaches that
 * list by reflection. Each test adds or removes keys and calls Update at a chosen total game time,
 * and the test's handlers record every call they get. The list is static and shared by every test,
 * so it is cleared both on construction and in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Ixrivan.Engine.Services.Input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace ParkingMania.Tests
{
    /// <summary>
    /// Keys are fed through MonoGame's own key list, the one its window fills from keyboard
    /// events and Keyboard.GetState reads, so InputService polls them as it does in the game.
    /// </summary>
    public class InputTests : IDisposable
    {
        private readonly Game _game = new Game();
        private readonly InputService _input;
        private readonly List<Keys> _pressedKeys;

        public InputTests()
        {
            _input = new InputService(_game);
            // GetField returns null if Keyboard has no private static field of that name, and the
            // GetValue call then throws, so the constructor fails before any test runs.
            _pressedKeys = (List<Keys>)typeof(Keyboard)
                .GetField("_keys", BindingFlags.NonPublic | BindingFlags.Static)
                .GetValue(null);
            _pressedKeys.Clear();
        }

        public void Dispose()
        {
            _pressedKeys.Clear();
            _game.Dispose();
        }

        /// <summary>
        /// Only the total game time is set and elapsed time stays zero, so each test steps time by
        /// the seconds it passes.
        /// </summary>
        private void _UpdateAt(double seconds)
        {
            _input.Update(new GameTime(TimeSpan.FromSeconds(seconds), TimeSpan.Zero));
        }

        [Fact]
        public void HeldKeyReachesItsHandlerAsPressRepeatsAndRelease()
        {
            var calls = new List<string>();
            _input.AddKeyHandler("down", Keys.Down, (key, isPressed, repeatCount) =>
            {
                calls.Add(key + " " + isPressed + " " + repeatCount);
                return true;
            });

            _pressedKeys.Add(Keys.Down);
            _UpdateAt(0);
            // Four updates see the key held but only three press calls are expected, so one of the
            // updates at 0.4, 0.5 and 0.6 passes without a repeat; the release at 0.65 reports
            // repeat count 0.
            _UpdateAt(0.4);
            _UpdateAt(0.5);
            _UpdateAt(0.6);
            _pressedKeys.Remove(Keys.Down);
            _UpdateAt(0.65);

            Assert.Equal(new[] { "Down True 0", "Down True 1", "Down True 2", "Down False 0" }, calls);
        }

        [Fact]
        public void LastHandlerGoesFirstAndAHandledPressKeepsItsRepeats()
        {
            var earlier = new List<string>();
            var later = new List<string>();
            var laterHandles = true;
            _input.AddKeyHandler("earlier", Keys.Enter, (key, isPressed, repeatCount) =>
            {
                earlier.Add(isPressed + " " + repeatCount);
                return true;
            });
            // Added last, this two-argument handler is asked first. While it returns true the
            // earlier handler never sees the press, and neither list gains an entry at 0.5.
            _input.AddKeyHandler("later", Keys.Enter, (key, isPressed) =>
            {
                later.Add(isPressed.ToString());
                return laterHandles;
            });

            _pressedKeys.Add(Keys.Enter);
            _UpdateAt(0);
            _UpdateAt(0.5);
            // Set before the release so the later handler refuses it, and the release passes on to
            // the earlier handler as False 0.
            laterHandles = false;
            _pressedKeys.Remove(Keys.Enter);
            _UpdateAt(0.6);

            Assert.Equal(new[] { "True", "False" }, later);
            Assert.Equal(new[] { "False 0" }, earlier);
        }
    }
}
