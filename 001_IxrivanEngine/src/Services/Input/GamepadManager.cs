using System;
using Microsoft.Xna.Framework.Input;

namespace Ixrivan.Engine.Services.Input
{
    /// <summary>
    /// The shared gamepad. InputService feeds it the first gamepad's state on each Update; a
    /// disposed pad is replaced by a new one on the next read of Pad.
    /// </summary>
    public static class GamepadManager
    {
        private static Gamepad s_pad;

        public static Gamepad Pad
        {
            get { return s_pad ?? (s_pad = new Gamepad()); }
        }

        internal static void Release(Gamepad pad)
        {
            if (s_pad == pad)
                s_pad = null;
        }
    }

    /// <summary>
    /// Analog values of a gamepad: the sticks from -1 (left, down) to 1, the triggers from 0 to 1.
    /// </summary>
    public sealed class Gamepad : IDisposable
    {
        public delegate void ValueChangedDelegate(float leftX, float leftY, float rightX, float rightY, float gas, float brake);

        /// <summary>
        /// Raised when any of the analog values changed since the last state.
        /// </summary>
        public event ValueChangedDelegate ValueChanged = delegate { };

        private GamePadState _state;

        internal Gamepad()
        {
            LeftThumbstick = new GamepadControl();
            LeftTrigger = new GamepadControl();
            RightTrigger = new GamepadControl();
        }

        public GamepadControl LeftThumbstick { private set; get; }
        public GamepadControl LeftTrigger { private set; get; }
        public GamepadControl RightTrigger { private set; get; }

        internal void Update(GamePadState state)
        {
            var changed = state.ThumbSticks != _state.ThumbSticks || state.Triggers != _state.Triggers;
            _state = state;
            LeftThumbstick.Xaxis.Value = state.ThumbSticks.Left.X;
            LeftTrigger.Xaxis.Value = state.Triggers.Left;
            RightTrigger.Xaxis.Value = state.Triggers.Right;
            if (changed)
            {
                ValueChanged(state.ThumbSticks.Left.X, state.ThumbSticks.Left.Y,
                    state.ThumbSticks.Right.X, state.ThumbSticks.Right.Y,
                    state.Triggers.Right, state.Triggers.Left);
            }
        }

        /// <summary>
        /// Drops the subscribers; GamepadManager hands out a new pad from then on.
        /// </summary>
        public void Dispose()
        {
            ValueChanged = delegate { };
            GamepadManager.Release(this);
        }
    }

    /// <summary>
    /// A stick or a trigger; a trigger has its value on the X axis.
    /// </summary>
    public sealed class GamepadControl
    {
        internal GamepadControl()
        {
            Xaxis = new GamepadAxis();
        }

        public GamepadAxis Xaxis { private set; get; }
    }

    public sealed class GamepadAxis
    {
        public float Value { internal set; get; }
    }
}
