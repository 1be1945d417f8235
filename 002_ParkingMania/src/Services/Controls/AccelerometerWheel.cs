/*
 * Reads the accelerometer's Y acceleration into a field as sensor events arrive. On each Update
 * while enabled, it reports that value through WheelValueChanged, scaled and clamped to -1..1. The
 * IsEnabled setter starts the sensor when set true, if the device has one and none is running.
 * Setting it false, or calling Dispose, stops and releases the sensor.
 */
using System;
using Ixrivan.Engine;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Microsoft.Devices.Sensors;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using Vector2 = Microsoft.Xna.Framework.Vector2;
using XnaWindow = Ixrivan.Engine.Gui.Window;

namespace ParkingMania.Services.Controls
{
    /// <summary>
    /// Tilt steering control: the device's tilt sideways, times Precision, turns the wheel. It
    /// never reports itself as pressed.
    /// </summary>
    public sealed class AccelerometerWheel : CarInputController.IWheelControl, IDisposable
    {
        private bool _isAccelActive;
        private float _value;
        private Accelerometer _accelerometer;

        public AccelerometerWheel()
        {
            Precision = 1;

        }

        private void InitSensor()
        {
            // This guard makes repeated enabling harmless. Without a sensor nothing starts, _value
            // stays at its last reading (0 at first), and the wheel reports that.
            if (_accelerometer != null || !Accelerometer.IsSupported)
                return;
            _accelerometer = new Accelerometer();
            _accelerometer.CurrentValueChanged += AccelerometerCurrentValueChanged;
            _accelerometer.Start();

        }

        private void StopSensor()
        {
            if (_accelerometer == null)
                return;
            // Unsubscribing first stops readings arriving for a sensor that is being released.
            _accelerometer.CurrentValueChanged -= AccelerometerCurrentValueChanged;
            _accelerometer.Dispose();
            _accelerometer = null;

        }

        private void AccelerometerCurrentValueChanged(object sender, SensorReadingEventArgs<PolledAccelerometerReading> e)
        {
            // Held sideways, the device tilts along its Y axis to steer.
            _value = e.SensorReading.Acceleration.Y;

        }

        public void UpdateValue()
        {
            // Reports on every update, changed or not. With Precision 2, a reading of 0.4 gives
            // 0.8, and 0.7 gives 1.4, which is clamped to 1.
            if (_isAccelActive)
                WheelValueChanged(MathHelper.Clamp(_value * Precision, -1, 1));
        }

        #region IWheelControl Members


        public event Action<float> WheelValueChanged = delegate { };

        public bool IsPressed
        {
            get { return false; }
        }

        /// <summary>
        /// How far the wheel turns for the tilt.
        /// </summary>
        public float Precision { get; set; }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            StopSensor();

        }

        #endregion

        public void Update(TimeSpan elapsed)
        {
            UpdateValue();

        }

        public bool IsEnabled
        {
            set
            {
                _isAccelActive = value;
                if (value)
                    InitSensor();
                else
                    StopSensor();
            }
        }
    }
}
