/*
 * What a consumable sticker gives: lives, money, MagGlass or a ticket.
 */
namespace ParkingMania.Services.GameContent
{
	public enum ConsumableStickerType
	{
		FreeLives,
		Money,
		MagGlass,
		Ticket
	}
}
