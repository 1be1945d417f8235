/*
 * Wraps another loader and, as items load, records each default value in a JSON tree that mirrors
 * the subtrees entered. Every load and tree call is also passed to the base loader, so loading
 * works as usual while Defaults fills up. Enter and leave calls must pair, because Defaults tracks
 * the current node and climbs back through the parent chain.
 */
using Ixrivan.Engine.Services;
using Newtonsoft.Json.Linq;

namespace ParkingMania.Services.SaveGame
{
    public class SaveGameDefaultsCollector : ILoader
    {
        public SaveGameDefaultsCollector(ILoader baseLoader)
        {
            _baseLoader = baseLoader;
            Defaults = new JObject();
        }

        /// <summary>
        /// Points at the current subtree while inside one, and at the root again only once every
        /// subtree has been left.
        /// </summary>
        public JObject Defaults { private set; get; }

        public int LoaderVersion { get { return SaveGameJsonLoader250.VERSION; } }

        /// <summary>
        /// The default is recorded before loading, whatever the base loader returns; a repeated
        /// name keeps the last default.
        /// </summary>
        public bool LoadItem(string itemName, out int value, int defaultValue) { Defaults[itemName] = defaultValue; return _baseLoader.LoadItem(itemName, out value, defaultValue); }
        public bool LoadItem(string itemName, out float value, float defaultValue) { Defaults[itemName] = defaultValue; return _baseLoader.LoadItem(itemName, out value, defaultValue); }
        public bool LoadItem(string itemName, out bool value, bool defaultValue) { Defaults[itemName] = defaultValue; return _baseLoader.LoadItem(itemName, out value, defaultValue); }
        public bool LoadItem(string itemName, out long value, long defaultValue) { Defaults[itemName] = defaultValue; return _baseLoader.LoadItem(itemName, out value, defaultValue); }
        public bool LoadItem(string itemName, out ulong value, ulong defaultValue) { Defaults[itemName] = defaultValue; return _baseLoader.LoadItem(itemName, out value, defaultValue); }
        public bool LoadItem(string itemName, out string value, string defaultValue) { Defaults[itemName] = defaultValue; return _baseLoader.LoadItem(itemName, out value, defaultValue); }
        public bool LoadItem(string itemName, out JObject value, JObject defaultValue) { Defaults[itemName] = defaultValue; return _baseLoader.LoadItem(itemName, out value, defaultValue); }

        public bool LoadFromStorage()
        {
            return _baseLoader.LoadFromStorage();
        }

        /// <summary>
        /// Not passed on to the base loader.
        /// </summary>
        public void OnLoadCompleted()
        { }

        public void EnterSubtree(string itemName, int arrayElement = -1)
        {
            var obj = new JObject();
            // For array elements the new node goes under an existing object of the same name if
            // there is one, otherwise under the current node.
            JObject parent = arrayElement == -1 ? Defaults : 
                                                  Defaults[itemName] != null ? (JObject)Defaults[itemName] :
                                                                               Defaults;
            parent[itemName] = obj;
            // Stores the array index the way the saver does, with -1 for a plain subtree.
            obj[SaveGameJsonLoader250.ARRAY_ELEMENT] = arrayElement;
            Defaults = obj;
            _baseLoader.EnterSubtree(itemName, arrayElement);
        }

        public void LeaveSubtree()
        {
            // An object's Parent is its JProperty and that property's Parent the enclosing object,
            // so this climbs one level.
            Defaults = (JObject)Defaults.Parent.Parent;
            _baseLoader.LeaveSubtree();
        }

        private ILoader _baseLoader;
    }
}
