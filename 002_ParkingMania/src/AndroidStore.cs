/*
 * Enumerates four Android store kinds; GPlay is first and so is zero.
 */
namespace ParkingMania
{
	public enum AndroidStore
	{
		GPlay,
		Samsung,
		Carrier,
		Amazon
	}
}
