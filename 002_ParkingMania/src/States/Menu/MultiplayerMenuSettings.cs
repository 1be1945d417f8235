using ParkingMania.Services.Multiplayer;

namespace ParkingMania.States.Menu
{
	/// <summary>
	/// Mode and level for a multiplayer menu session.
	/// </summary>
	public class MultiplayerMenuSettings
	{
		public MultiplayerMode Mode { get; set; }
		
		public int Level { get; set; }
		
		public void SetRandomLevel()
		{
			
		}
		
		public void SetTutorialLevel()
		{
			
		}
	}
}
