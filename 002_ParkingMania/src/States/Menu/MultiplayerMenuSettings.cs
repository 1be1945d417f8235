using System;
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
		
		/// <summary>
		/// One of the mode's levels, 1 to its LevelCount.
		/// </summary>
		public void SetRandomLevel()
		{
			Level = _random.Next(1, Mode.LevelCount + 1);
		}
		
		/// <summary>
		/// The first multiplayer game is raced on the first level.
		/// </summary>
		public void SetTutorialLevel()
		{
			Level = 1;
		}
		
		private static readonly Random _random = new Random();
	}
}
