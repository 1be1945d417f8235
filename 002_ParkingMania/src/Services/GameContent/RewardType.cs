/*
 * Kinds of reward, from money and tickets to cars and booster energy.
 */
namespace ParkingMania.Services.GameContent
{
	public enum RewardType
	{
		Money,
		Ticket,
		MagGlass,
		Booster,
		Life,
		Car,
		GeneralBooster,
		SpecialBooster,
		BoosterEnergy
	}
}
