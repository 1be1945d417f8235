namespace ParkingMania.Model.LevelModels
{
	/// <summary>
	/// Where a level is: its weather follows.
	/// </summary>
	public enum CoordEnvironmentType
	{
		City,
		Snow,
		Sand
	}
}
