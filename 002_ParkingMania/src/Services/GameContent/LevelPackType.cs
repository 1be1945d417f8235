/*
 * How a level pack opens: always, by IAP, by condition or as LOTD.
 */
namespace ParkingMania.Services.GameContent
{
	public enum LevelPackType
	{
		AlwaysOpen,
		IAP,
		Condition,
		LOTD
	}
}
