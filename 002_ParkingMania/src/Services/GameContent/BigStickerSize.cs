/*
 * Big sticker sizes by piece count: two, four or eight.
 */
namespace ParkingMania.Services.GameContent
{
	public enum BigStickerSize
	{
		TwoPieces,
		FourPieces,
		EightPieces
	}
}
