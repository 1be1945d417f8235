/*
 * Reads a saved tree of items. LoadItem overloads take a name and a default for each value type.
 * EnterSubtree, with arrayElement defaulting to minus one, and LeaveSubtree move into and out of
 * nested items.
 */
using Newtonsoft.Json.Linq;

namespace ParkingMania.Services.SaveGame
{
	public interface ILoader
	{
		int LoaderVersion { get; }
		bool LoadItem(string itemName, out int value, int defaultValue);
		bool LoadItem(string itemName, out float value, float defaultValue);
		bool LoadItem(string itemName, out bool value, bool defaultValue);
		bool LoadItem(string itemName, out long value, long defaultValue);
		bool LoadItem(string itemName, out ulong value, ulong defaultValue);
		bool LoadItem(string itemName, out string value, string defaultValue);
		bool LoadItem(string itemName, out JObject value, JObject defaultValue);
		bool LoadFromStorage();
		void OnLoadCompleted();
		void EnterSubtree(string itemName, int arrayElement = -1);
		void LeaveSubtree();
	}
}
