/*
 * Leaderboard kinds, such as coins, stars, rank, best score and cup wins.
 */
namespace ParkingMania.Services.Leaderboards
{
	public enum LeaderboardType
	{
		CoinsEarned,
		StarsEarned,
		LevelsPassed,
		MedalsEarned,
		Rank,
		BestScore,
		TimeComplete,
		FailureProgress,
		TotalScore,
		CupsWin
	}
}
