/*
 * Car subtypes in alphabetical order with None among them, so zero is Bus, not None.
 */
namespace ParkingMania.Services.Data
{
	public enum CarSubType
	{
		Bus,
		Mini,
		None,
		Offroad,
		Racing,
		Truck
	}
}
