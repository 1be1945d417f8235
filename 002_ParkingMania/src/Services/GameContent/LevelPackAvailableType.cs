namespace ParkingMania.Services.GameContent
{
	/// <summary>
	/// Whether a level pack can be played now.
	/// </summary>
	public enum LevelPackAvailableType
	{
		Available,
		Locked
	}
}
