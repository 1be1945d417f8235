/*
 * Objective kinds: rank, level passes, cup wins and match wins per league tier.
 */
namespace ParkingMania.Services.GameContent
{
	public enum ObjectiveType
	{
		RankEarned,
		LevelPassed,
		LevelOfTheDayPassed,
		CupWins,
		BronzeLeagueMatchWins,
		SilverLeagueMatchWins,
		GoldLeagueMatchWins
	}
}
