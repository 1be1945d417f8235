namespace ParkingMania.Model.LevelModels
{
	/// <summary>
	/// How a level's car handles.
	/// </summary>
	public enum LevelModelHandling
	{
		Normal,
		EasyLCD
	}
}
