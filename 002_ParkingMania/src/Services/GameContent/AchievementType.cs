/*
 * Achievement kinds, counting coins, levels, trailers, ranks and more; CoinsCollected is zero and
 * so is the default.
 */
namespace ParkingMania.Services.GameContent
{
	public enum AchievementType
	{
		CoinsCollected,
		LevelsCompleted,
		FiveStarLevelsCompleted,
		MoneyEarned,
		HardLevelCompleted,
		TrailersParked,
		ExtraLifeBought,
		CollideWithNonMovingCars,
		NightLevelsFinished,
		RankEarned,
		LevelOfTheDayCompleted,
		CollectionCompleted,
		BigStickersCollected
	}
}
