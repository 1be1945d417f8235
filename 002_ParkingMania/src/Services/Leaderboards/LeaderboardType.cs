namespace ParkingMania.Services.Leaderboards
{
	/// <summary>
	/// Statistic a leaderboard ranks.
	/// </summary>
	public enum LeaderboardType
	{
		CoinsEarned,
		StarsEarned,
		LevelsPassed,
		MedalsEarned,
		CupsWin
	}
}
