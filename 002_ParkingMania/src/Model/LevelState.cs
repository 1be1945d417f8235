/*
 * States a level can be in: none, active, crashed or finished.
 */
namespace ParkingMania.Model
{
	public enum LevelState
	{
		None,
		Active,
		Crash,
		Finished
	}
}
