/*
 * Reads the save tree written by SaveGameJsonSaver: a JSON object whose "data" member holds the
 * items, with subtrees that record their array index. LoadFromStorage reads the scrambled file
 * through CryptStream, or the plain JSON beside it, and positions the loader at the data node.
 * LoadItem looks names up in the current node and converts them to the requested type, and
 * EnterSubtree and LeaveSubtree move the current node down and up. The file names and the key come
 * from the saver, so the two sides must change together.
 */
using System;
using System.IO;
using Newtonsoft.Json.Linq;
using Ixrivan.Engine.Services;
using ParkingMania.Services.Crypt;

namespace ParkingMania.Services.SaveGame
{
    using Path = System.IO.Path;

    public partial class SaveGameJsonLoader250 : ILoader
    {
        public const int VERSION = 250;
        /// <summary>
        /// Member each subtree uses for its array index.
        /// </summary>
        public const string ARRAY_ELEMENT = "_arrayElement";
        /// <summary>
        /// Root member that holds the saved items; the saver writes under the same name.
        /// </summary>
        internal const string _kDataItemName = "data";

        public SaveGameJsonLoader250(string cryptedFileName = "250.sav")
        {
            _cryptedFileName = cryptedFileName;
        }

        /// <summary>
        /// Reads JSON_FILENAME, beside the XOR file, instead of the XOR file.
        /// </summary>
        public bool IsLoadingPlainJson = DebugDefines.IS_LOADING_PLAIN_JSON;

        public int LoaderVersion { get { return VERSION; } }

        public static string GetJsonFileName(string cryptedFileName)
        {
            // The full path comes first so a bare file name still has a folder: "250.sav" in the
            // working directory gives data.json in the same directory.
            return Path.Combine(Path.GetDirectoryName(Path.GetFullPath(cryptedFileName)), SaveGameJsonSaver.JSON_FILENAME);
        }

        /// <summary>
        /// False when there is no file or it cannot be read as a saved tree; the caller then loads
        /// the defaults.
        /// </summary>
        public bool LoadFromStorage()
        {
            // With loading disabled the save counts as missing.
            if (DebugDefines.IS_SAVEGAME_LOADING_DISABLED)
                return false;
            string fileName = IsLoadingPlainJson ? GetJsonFileName(_cryptedFileName) : _cryptedFileName;
            if (!File.Exists(fileName))
                return false;
            try
            {
                string text;
                if (IsLoadingPlainJson)
                    text = File.ReadAllText(fileName);
                else
                    using (var file = File.OpenRead(fileName))
                    using (var reader = new StreamReader(new CryptStream(file, CryptMode.Decrypt, SaveGameJsonSaver.XOR_KEY)))
                        text = reader.ReadToEnd();
                LoadFromJsonObject(JObject.Parse(text));
                // A file without a "data" member parses but still counts as not loaded.
                return _loadedData != null;
            }
            catch (Exception e)
            {
                _logger.Error("cannot load {0}: {1}", fileName, e.Message);
                return false;
            }
        }

        public bool LoadItem(string itemName, out int value, int defaultValue) { return _LoadItem(itemName, out value, defaultValue); }
        public bool LoadItem(string itemName, out float value, float defaultValue) { return _LoadItem(itemName, out value, defaultValue); }
        public bool LoadItem(string itemName, out bool value, bool defaultValue) { return _LoadItem(itemName, out value, defaultValue); }
        public bool LoadItem(string itemName, out long value, long defaultValue) { return _LoadItem(itemName, out value, defaultValue); }
        public bool LoadItem(string itemName, out ulong value, ulong defaultValue) { return _LoadItem(itemName, out value, defaultValue); }
        public bool LoadItem(string itemName, out string value, string defaultValue) { return _LoadItem(itemName, out value, defaultValue); }
        public bool LoadItem(string itemName, out JObject value, JObject defaultValue) { return _LoadItem(itemName, out value, defaultValue); }

        /// <summary>
        /// Inside a subtree that is missing every item gives its default, and so does an item
        /// that is not of the type asked for.
        /// </summary>
        private bool _LoadItem<T>(string itemName, out T value, T defaultValue)
        {
            // _loadedData is also null before any load, and then every item gets its default too.
            JToken token = _loadedData == null ? null : _loadedData[itemName];
            value = defaultValue;
            // A stored JSON null counts as missing.
            if (token == null || token.Type == JTokenType.Null)
                return false;
            try
            {
                // ToObject converts compatible tokens; a stored 3 read as a float gives 3f.
                value = token.ToObject<T>();
                return true;
            }
            catch (Exception e)
            {
                _logger.Error("item {0} is not a {1}: {2}", itemName, typeof(T).Name, e.Message);
                return false;
            }
        }

        public void OnLoadCompleted()
        {
        }

        public void EnterSubtree(string itemName, int arrayElement = -1)
        {
            string message = String.Format("item {0}", itemName);
            if (arrayElement != -1)
                message += String.Format(", index {0}", arrayElement);

            // A missing subtree is reported through the logger's assertion.
            _logger.AssertIfNot(_loadedData[itemName] != null, message + " is missing");

            var obj = _loadedData[itemName];
            int arrElem = -1;
            if (arrayElement != -1)
            {
                // The stored index must equal the one asked for; the saver writes an index into
                // every subtree.
                arrElem = (int)obj[ARRAY_ELEMENT];
                _logger.AssertIfNot(arrElem == arrayElement, "{0} has index {1}", message, arrElem);
            }
            // _loadedDataRoot holds the node one level up, so each leave returns exactly one
            // level.
            _loadedDataRoot = _loadedData;
            _loadedData = obj as JObject;
        }

        public void LeaveSubtree()
        {
            _loadedData = _loadedDataRoot;
            // Parent.Parent steps from the object through its JProperty to the enclosing object;
            // the file root has no parent, so this gives null there.
            _loadedDataRoot = (JObject)_loadedDataRoot.Parent?.Parent;
        }

        /// <summary>
        /// Also loads a tree already in memory, such as a saver's JsonObject, which has the same
        /// "data" layout.
        /// </summary>
        public void LoadFromJsonObject(JObject obj)
        {
            _loadedDataRoot = obj;
            _loadedData = (JObject)_loadedDataRoot[_kDataItemName];
        }

        private string _cryptedFileName;
        JObject _loadedDataRoot;
        JObject _loadedData;
        ILogger _logger = LoggerFactory.CreateLogger(typeof(SaveGameJsonLoader250));
    }
}
