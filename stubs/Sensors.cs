// Stand-in for Microsoft.Devices.Sensors (the phone's accelerometer): only the members the game
// calls. The desktop has no accelerometer: IsSupported is false, and a started sensor never
// raises a reading.
using System;
using Microsoft.Xna.Framework;

namespace Microsoft.Devices.Sensors
{
    public struct PolledAccelerometerReading
    {
        /// <summary>
        /// In g, along the device's axes.
        /// </summary>
        public Vector3 Acceleration;
    }

    public class SensorReadingEventArgs<T> : EventArgs
    {
        public SensorReadingEventArgs(T sensorReading)
        {
            SensorReading = sensorReading;
        }

        public T SensorReading { get; private set; }
    }

    public sealed class Accelerometer : IDisposable
    {
        public static bool IsSupported { get { return false; } }

        public event EventHandler<SensorReadingEventArgs<PolledAccelerometerReading>> CurrentValueChanged = delegate { };

        public void Start()
        {
        }

        public void Stop()
        {
        }

        public void Dispose()
        {
            Stop();
        }
    }
}
