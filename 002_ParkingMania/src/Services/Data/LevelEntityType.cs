/*
 * Kinds of level entity; Unknown comes last, so the default zero is Decor.
 */
namespace ParkingMania.Services.Data
{
	public enum LevelEntityType
	{
		Decor,
		Car,
		Trailer,
		Bonus,
		Unknown
	}
}
