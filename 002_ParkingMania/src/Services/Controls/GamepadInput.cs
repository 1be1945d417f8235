/*
 * Feeds a game pad to the car as both a wheel and a throttle control. The left stick's X goes to
 * WheelValueChanged, and the two triggers become one throttle value: gas is positive and brake is
 * negative. Values go out when the pad reports a change and again on each Update, which reads the
 * pad directly. Dispose unhooks from the pad.
 */
using System;
using Ixrivan.Engine.Services.Input;

namespace ParkingMania.Services.Controls
{
    public sealed class GamepadInput : CarInputController.IWheelControl, CarInputController.IThrottleControl, IDisposable
    {
        private Action<float> _wheelChanged;
        private Action<float> _throttleChanged;

        public event Action<float> WheelValueChanged
        {
            add { _wheelChanged += value; }
            remove { _wheelChanged -= value; }
        }

        public event Action<float> ThrottleValueChanged
        {
            add { _throttleChanged += value; }
            remove { _throttleChanged -= value; }
        }

        /// <summary>
        /// The pad's sticks and triggers reach the listeners when they move, so a pad at rest
        /// leaves the other controls alone.
        /// </summary>
        public GamepadInput()
        {
            GamepadManager.Pad.ValueChanged += _OnGamepadAxisChanged;
        }

        public bool IsPressed
        {
            // Always false; no gamepad input counts as a press here.
            get { return false; }
        }


        public void Dispose()
        {
            // Unhooks the handler and then disposes GamepadManager.Pad itself, not only this
            // listener.
            GamepadManager.Pad.ValueChanged -= _OnGamepadAxisChanged;
            GamepadManager.Pad.Dispose();
        }

        public void Update(TimeSpan elapsed)
        {
            if (_wheelChanged != null)
            {
                _wheelChanged(GamepadManager.Pad.LeftThumbstick.Xaxis.Value);
            }
            if (_throttleChanged != null)
            {
                float gas = GamepadManager.Pad.RightTrigger.Xaxis.Value;
                float brake = GamepadManager.Pad.LeftTrigger.Xaxis.Value;
                // Gas wins over brake: gas 0.3 with brake 1 sends 0.3, and gas 0 with brake 0.7
                // sends -0.7.
                _throttleChanged(gas > 0 ? gas : brake * -1);
            }
        }

        internal void RaiseValuesChanged()
        {
            // Sends 0 to both listeners, the same as a pad at rest.
            _OnGamepadAxisChanged(0, 0, 0, 0, 0, 0);
        }

        private void _OnGamepadAxisChanged(float leftX, float leftY, float rightX, float rightY, float gas, float brake)
        {
            if (_wheelChanged != null)
            {
                _wheelChanged(leftX);
            }
            if (_throttleChanged != null)
            {
                _throttleChanged(gas > 0 ? gas : brake * -1);
            }
        }
    }
}
