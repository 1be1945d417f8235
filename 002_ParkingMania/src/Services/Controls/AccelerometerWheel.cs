using System;
using Ixrivan.Engine;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Microsoft.Devices;
using Microsoft.Devices.Sensors;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using Vector2 = Microsoft.Xna.Framework.Vector2;
using XnaWindow = Ixrivan.Engine.Gui.Window;

namespace ParkingMania.Services.Controls
{
    /// <summary>
    /// Tilt steering control. Every member has an empty body, so it raises no wheel changes and
    /// never reports itself as pressed.
    /// </summary>
    public sealed class AccelerometerWheel : CarInputController.IWheelControl, IDisposable
    {
        private bool _isAccelActive;
        private float _value;

        public AccelerometerWheel()
        {

        }

        private void InitSensor()
        {

        }

        private void StopSensor()
        {

        }

        private void AccelerometerCurrentValueChanged(object sender, SensorReadingEventArgs<PolledAccelerometerReading> e)
        {

        }

        public void UpdateValue()
        {
        }

        #region IWheelControl Members


        public event Action<float> WheelValueChanged = delegate { };

        public bool IsPressed
        {
            get { return false; }
        }

        /// <summary>
        /// Stored but not read by anything in this class.
        /// </summary>
        public float Precision { get; set; }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {

        }

        #endregion

        /// <summary>
        /// Expected to be called every frame with the elapsed time.
        /// </summary>
        public void Update(TimeSpan elapsed)
        {

        }

        public bool IsEnabled
        {
            set
            {
            }
        }
    }
}
