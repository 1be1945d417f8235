/*
 * Vibration on iOS is never available, and Vibrate does nothing.
 */
namespace ParkingMania.Services
{
    class VibratorIOS : IVibrator
    {
        public VibratorIOS()
        {
        }

        public override bool CanVibrate
        {
            get { return false; }
        }

        public override void Vibrate()
        {
        }
    }
}
