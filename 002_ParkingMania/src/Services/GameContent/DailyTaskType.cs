/*
 * Kinds of daily task, from buying lives to parking by color, ending with CompleteAllDailies.
 */
namespace ParkingMania.Services.GameContent
{
	public enum DailyTaskType
	{
		BuyCarLives,
		CollectCoins,
		CompleteLevel,
		CompleteLevelUsingHandling,
		CompleteNumLevels,
		EarnMedal,
		ExchangeCoins,
		CompleteLOTD,
		OpenBooster,
		ParkColor,
		ParkPlaneTrailer,
		ParkSubType,
		ParkTrailers,
		CompleteAllDailies
	}
}
