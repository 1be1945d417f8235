/*
 * Three control schemes: a dragged wheel, a rotated wheel or the accelerometer.
 */
namespace ParkingMania.Services.Data
{
	public enum ControlsType
	{
		DraggingWheel,
		RotatingWheel,
		Accelerometer
	}
}
