/*
 * Booster kinds by car class, plus Special, Health and a catch-all Any.
 */
namespace ParkingMania.Services.GameContent
{
	public enum BoosterType
	{
		General,
		Offroad,
		Sedan,
		Sport,
		Truck,
		Utility,
		Special,
		Health,
		Any
	}
}
