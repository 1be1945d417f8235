/*
 * An ILoader that reads each item from a primary loader and falls back to a backup. Both loaders
 * are kept in step: loading from storage and entering or leaving subtrees go to both, so an item
 * lookup reads the same position in each tree. The version and the load-completed signal come from
 * the primary only. SaveGameService builds one when a server profile loader is given, with the
 * save file's loader as primary.
 */
using System;
using Ixrivan.Engine.Services;
using Newtonsoft.Json.Linq;

namespace ParkingMania.Services.SaveGame
{
    class CombinedLoader : ILoader
    {
        public CombinedLoader(ILoader loader, ILoader backupLoader)
        {
            _loader = loader;
            _backupLoader = backupLoader;
        }

        public int LoaderVersion { get { return _loader.LoaderVersion; } }

        /// <summary>
        /// Each typed overload passes both loaders' methods of that type to the one generic helper.
        /// </summary>
        public bool LoadItem(string itemName, out int value, int defaultValue) { return _LoadItem(_loader.LoadItem, _backupLoader.LoadItem, itemName, out value, defaultValue); }
        public bool LoadItem(string itemName, out float value, float defaultValue) { return _LoadItem(_loader.LoadItem, _backupLoader.LoadItem, itemName, out value, defaultValue); }
        public bool LoadItem(string itemName, out bool value, bool defaultValue) { return _LoadItem(_loader.LoadItem, _backupLoader.LoadItem, itemName, out value, defaultValue); }
        public bool LoadItem(string itemName, out long value, long defaultValue) { return _LoadItem(_loader.LoadItem, _backupLoader.LoadItem, itemName, out value, defaultValue); }
        public bool LoadItem(string itemName, out ulong value, ulong defaultValue) { return _LoadItem(_loader.LoadItem, _backupLoader.LoadItem, itemName, out value, defaultValue); }
        public bool LoadItem(string itemName, out string value, string defaultValue) { return _LoadItem(_loader.LoadItem, _backupLoader.LoadItem, itemName, out value, defaultValue); }
        public bool LoadItem(string itemName, out JObject value, JObject defaultValue) { return _LoadItem(_loader.LoadItem, _backupLoader.LoadItem, itemName, out value, defaultValue); }

        public bool LoadFromStorage()
        {
            // The backup loads even when the primary failed; the result is true only if both
            // succeed.
            bool isLoaded = _loader.LoadFromStorage();
            return _backupLoader.LoadFromStorage() && isLoaded;
        }

        public void OnLoadCompleted()
        {
            _loader.OnLoadCompleted();
        }

        public void EnterSubtree(string itemName, int arrayElement = -1)
        {
            _loader.EnterSubtree(itemName, arrayElement);
            _backupLoader.EnterSubtree(itemName, arrayElement);
        }

        public void LeaveSubtree()
        {
            _loader.LeaveSubtree();
            _backupLoader.LeaveSubtree();
        }

        private delegate bool LoadItemMethod<T>(string itemName, out T value, T defaultValue);

        /// <summary>
        /// An item the primary loader lacks comes from the backup.
        /// </summary>
        private static bool _LoadItem<T>(LoadItemMethod<T> load, LoadItemMethod<T> loadBackup, string itemName, out T value, T defaultValue)
        {
            // || skips the backup once the primary has the item. When both miss, the backup's
            // value stands, which is defaultValue for SaveGameJsonLoader250 and
            // SaveGameDefaultLoader.
            bool isLoaded = load(itemName, out value, defaultValue) || loadBackup(itemName, out value, defaultValue);
            _AssertIfItemNotLoaded(isLoaded, itemName, typeof(T));
            return isLoaded;
        }

        private static void _AssertIfItemNotLoaded(bool isLoaded, string itemName, Type type) {
            // A miss in both loaders is only logged; the caller still gets the value and false.
            if (!isLoaded) _logger.Error("LOAD SAVE ITEM: item {0} of type {1} wasn't loaded", itemName, type);
        }

        private ILoader _loader;
        private ILoader _backupLoader;
        /// <summary>
        /// Static, so every instance shares it.
        /// </summary>
        private static ILogger _logger = LoggerFactory.CreateLogger(typeof(CombinedLoader));
    }
}
