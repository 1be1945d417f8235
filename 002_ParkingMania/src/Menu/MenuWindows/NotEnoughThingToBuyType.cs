/*
 * Tells whether a shortfall is for a sticker pack or a lottery.
 */
namespace ParkingMania.Menu.MenuWindows
{
	public enum NotEnoughThingToBuyType
	{
		StickerPack,
		Lottery
	}
}
