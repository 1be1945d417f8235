/*
 * Products are numbered from zero at All, and Undefined is minus one. RestorePurcases and
 * ProductIdMax follow the last product, so the range from All up to RestorePurcases holds only
 * products.
 */
namespace ParkingMania.Services.Store
{
	public enum ProductId
	{
		Undefined = -1,
		All,
		AdsRemoval,
		GoldenCar,
		LevelPack1,
		LevelPack2,
		LevelPack3,
		CoinPack1,
		CoinPack2,
		CoinPack3,
		CoinPack4,
		CoinPack1Alt,
		CoinPack2Alt,
		CoinPack3Alt,
		CoinPack4Alt,
		TicketPack,
		DoubleCoins,
		MagnifyingGlass,
		MP_Car1,
		MP_Car2,
		MP_Car3,
		MP_Car4,
		MP_Car5,
		MP_Car6,
		MP_Car7,
		MP_Car8,
		MP_Car9,
		MP_Car10,
		ExtraCar,
		Life,
		ThreeLives,
		CollectionCarHint,
		MagnifyingGlassLocal,
		RestorePurcases,
		ProductIdMax
	}
}
