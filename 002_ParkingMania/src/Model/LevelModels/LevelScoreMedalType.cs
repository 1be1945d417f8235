namespace ParkingMania.Model.LevelModels
{
	/// <summary>
	/// Medal a level result earns, lowest first; FIRST_PLACE is the best.
	/// </summary>
	public enum LevelScoreMedalType
	{
		BRONZE_MEDAL,
		SILVER_MEDAL,
		GOLD_MEDAL,
		FIRST_PLACE
	}
}
