/*
 * Five movement states; Brake is first and so is the default zero.
 */
namespace ParkingMania.Parts
{
	public enum MovementState
	{
		Brake,
		Reverse,
		Forward,
		Stop,
		EngineOff
	}
}
