/*
 * Enumerates four GPlayRegion values; AJA is first and so is the default.
 */
namespace ParkingMania
{
	public enum GPlayRegion
	{
		AJA,
		ROW,
		FradeFree,
		FradeNoServer
	}
}
