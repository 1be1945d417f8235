/*
 * Loads itself, and saves through separate local and server savers.
 */
namespace ParkingMania.Services.SaveGame
{
	public interface ISaveable
	{
		void OnLoad(ILoader loader);
		void OnSave(ISaver saverLocal, ISaver saverServer);
	}
}
