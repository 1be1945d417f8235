/*
 * Sticker kinds by car class, plus Consumable and Random.
 */
using System;

namespace ParkingMania.Services.GameContent
{
	public enum StickerType
	{
		Offroad,
		Sedan,
		Sport,
		Truck,
		Utility,
		Consumable,
		Random
	}
}
