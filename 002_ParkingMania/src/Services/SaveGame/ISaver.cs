/*
 * Writes a saved tree of items. SaveItem overloads cover numbers, strings, JSON objects, dates and
 * time spans. Subtrees nest as in the loader, and SaveToStorage writes the result out.
 */
using System;
using Newtonsoft.Json.Linq;

namespace ParkingMania.Services.SaveGame
{
	public interface ISaver
	{
		int SaverVersion { get; }
		void SaveItem(string itemName, int value);
		void SaveItem(string itemName, DateTime value);
		void SaveItem(string itemName, TimeSpan value);
		void SaveItem(string itemName, float value);
		void SaveItem(string itemName, bool value);
		void SaveItem(string itemName, long value);
		void SaveItem(string itemName, ulong value);
		void SaveItem(string itemName, string value);
		void SaveItem(string itemName, JObject value);
		void SaveToStorage();
		void EnterSubtree(string itemName, int arrayElement = -1);
		void LeaveSubtree();
	}
}
