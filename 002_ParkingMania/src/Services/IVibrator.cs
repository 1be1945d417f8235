/*
 * Vibration service; CanVibrate tells whether Vibrate is supported.
 */
namespace ParkingMania.Services
{
	public abstract class IVibrator
	{
		public abstract bool CanVibrate {get;}
		public abstract void Vibrate ();
	}
}
