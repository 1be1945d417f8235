/*
 * Fallback ILoader for when there is no readable save: every LoadItem gives the caller's default
 * and false, and the tree calls do nothing. SaveGameLoaders.Default holds whichever loader
 * SaveGameService.Init picked, and IsNewSave tests for this type.
 */
using Ixrivan.Engine.Services;
using Newtonsoft.Json.Linq;

namespace ParkingMania.Services.SaveGame
{
    public static class SaveGameLoaders
    {
        /// <summary>
        /// Null until set, for example by SaveGameService.Init.
        /// </summary>
        public static ILoader Default = null;
    }

    public class SaveGameDefaultLoader : ILoader
    {
        /// <summary>
        /// Reports the JSON loader's version, 250, the same as a real save.
        /// </summary>
        public int LoaderVersion { get { return SaveGameJsonLoader250.VERSION; } }

        /// <summary>
        /// False marks the item as not loaded, which CombinedLoader treats as a miss.
        /// </summary>
        public bool LoadItem(string itemName, out int value, int defaultValue) { value = defaultValue; return false; }
        public bool LoadItem(string itemName, out float value, float defaultValue) { value = defaultValue; return false; }
        public bool LoadItem(string itemName, out bool value, bool defaultValue) { value = defaultValue; return false; }
        public bool LoadItem(string itemName, out long value, long defaultValue) { value = defaultValue; return false; }
        public bool LoadItem(string itemName, out ulong value, ulong defaultValue) { value = defaultValue; return false; }
        public bool LoadItem(string itemName, out string value, string defaultValue) { value = defaultValue; return false; }
        public bool LoadItem(string itemName, out JObject value, JObject defaultValue) { value = defaultValue; return false; }

        /// <summary>
        /// There is no storage to read, so it always succeeds.
        /// </summary>
        public bool LoadFromStorage()
        {
            return true;
        }

        public void OnLoadCompleted()
        {
        }

        public void EnterSubtree(string itemName, int arrayElement = -1)
        {
        }

        public void LeaveSubtree()
        {
        }
    }
}
