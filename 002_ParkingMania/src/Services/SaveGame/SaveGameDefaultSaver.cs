/*
 * An ISaver that discards every item and never writes storage. SaveGameService puts it behind the
 * server proxy, so saveables can write server data without error.
 */
using System;
using Ixrivan.Engine.Services;
using Newtonsoft.Json.Linq;

namespace ParkingMania.Services.SaveGame
{
    public static class SaveGameSavers
    {
        /// <summary>
        /// Null until set; SaveGameService.Init sets it to the JSON saver.
        /// </summary>
        public static ISaver Default = null;
    }

    public class SaveGameDefaultSaver : ISaver
    {
        /// <summary>
        /// Reports the JSON saver's version, 250.
        /// </summary>
        public int SaverVersion { get { return SaveGameJsonSaver.VERSION; } }
       
        public void SaveItem(string itemName, int value) { }

        public void SaveItem(string itemName, DateTime value) { }

        public void SaveItem(string itemName, TimeSpan value) { }
       
        public void SaveItem(string itemName, float value) { }

        public void SaveItem(string itemName, bool value) { }

        public void SaveItem(string itemName, long value) { }

        public void SaveItem(string itemName, ulong value) { }

        public void SaveItem(string itemName, string value) { }

        public void SaveItem(string itemName, JObject value) { }

        public void SaveToStorage() { }

        public void EnterSubtree(string itemName, int arrayElement = -1) { }

        public void LeaveSubtree() { }
    }
}
