/*
 * Builds the save as a JSON tree in memory and writes it to disk scrambled by CryptStream,
 * optionally with a readable copy beside it. SaveItem calls store values under the current node,
 * EnterSubtree and LeaveSubtree move that node, and SaveToStorage writes the whole tree and then
 * starts an empty one. The "data" root member and the array-index member are the ones
 * SaveGameJsonLoader250 reads, and the loader uses this class's file names and key.
 */
using System;
using System.IO;
using System.Text;
using Ixrivan.Engine.Services;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ParkingMania.Services.Crypt;

namespace ParkingMania.Services.SaveGame
{
    public class SaveGameJsonSaver : ISaver
    {
        public const int VERSION = 250;
        public const string FILENAME = "250.sav";
        public const string JSON_FILENAME = "data.json";
        /// <summary>
        /// The loader decrypts with this same value.
        /// </summary>
        public const uint XOR_KEY = 1843160619;

        /// <summary>
        /// cryptedFileName is the path of the XOR file; the plain JSON goes beside it.
        /// </summary>
        public SaveGameJsonSaver(string cryptedFileName = FILENAME)
        {
            _cryptedFileName = cryptedFileName;
            _CreateTree();
        }

        /// <summary>
        /// Also writes the tree as plain JSON to JSON_FILENAME.
        /// </summary>
        public bool IsSavingPlainJson = DebugDefines.IS_SAVING_PLAIN_JSON;

        /// <summary>
        /// The root, with the items under "data"; a new root replaces it after each SaveToStorage.
        /// </summary>
        public JObject JsonObject { get { return _savedataRoot; } }

        public int SaverVersion { get { return VERSION; } }

        public void SaveItem(string itemName, int value)
        {
            _NameCheck(itemName);
            _savedata[itemName] = value;
        }

        public void SaveItem(string itemName, DateTime value)
        {
            // Stored as the number ToUnixEpochTime gives, not as date text.
            SaveItem(itemName, value.ToUnixEpochTime());
        }
        
        public void SaveItem(string itemName, TimeSpan value)
        {
            // Stored as TimeSpan's default text; 90 minutes gives "01:30:00".
            SaveItem(itemName, value.ToString());
        }

        public void SaveItem(string itemName, float value)
        {
            _NameCheck(itemName);
            _savedata[itemName] = value;
        }

        public void SaveItem(string itemName, bool value)
        {
            _NameCheck(itemName);
            _savedata[itemName] = value;
        }

        public void SaveItem(string itemName, long value)
        {
            _NameCheck(itemName);
            _savedata[itemName] = value;
        }

        public void SaveItem(string itemName, ulong value)
        {
            _NameCheck(itemName);
            // Stored as a double, so values above 2^53 round to a nearby representable value;
            // 2^53+1 reads back as 2^53.
            _savedata[itemName] = (double)value;
        }

        public void SaveItem(string itemName, string value)
        {
            _NameCheck(itemName);
            _savedata[itemName] = value;
        }

        public void SaveItem(string itemName, JObject value)
        {
            _NameCheck(itemName);
            _savedata[itemName] = value;
        }

        /// <summary>
        /// Writes the tree and starts a new one for the next save.
        /// </summary>
        public void SaveToStorage()
        {
            // Every EnterSubtree must be left before saving, so that the current node is the data
            // node again.
            _logger.AssertIfNot(_savedata.Parent.Parent == _savedataRoot, "a subtree was not left");
            if (!DebugDefines.IS_SAVEGAME_SAVING_DISABLED)
            {
                // Compact UTF-8 JSON; CryptStream.Write scrambles this array in place, so it is
                // not used again afterwards.
                byte[] bytes = Encoding.UTF8.GetBytes(_savedataRoot.ToString(Formatting.None));
                // File.Create replaces an existing file.
                using (var file = File.Create(_cryptedFileName))
                using (var stream = new CryptStream(file, CryptMode.Crypt, XOR_KEY))
                {
                    stream.Write(bytes, 0, bytes.Length);
                }
                if (IsSavingPlainJson)
                    File.WriteAllText(SaveGameJsonLoader250.GetJsonFileName(_cryptedFileName), _savedataRoot.ToString(Formatting.Indented));
            }
            // A new tree is made even when saving is disabled, so items from one save never carry
            // into the next.
            _CreateTree();
        }

        /// <summary>
        /// Each subtree records its array index, -1 for a plain subtree, as the loader checks it.
        /// </summary>
        public void EnterSubtree(string itemName, int arrayElement = -1)
        {
            _NameCheck(itemName);
            var obj = new JObject();
            obj[SaveGameJsonLoader250.ARRAY_ELEMENT] = arrayElement;
            _savedata[itemName] = obj;
            // Later SaveItem calls land in the new subtree until LeaveSubtree.
            _savedata = obj;
        }

        public void LeaveSubtree()
        {
            // The JProperty is the Parent, and the enclosing object is its Parent.
            _savedata = (JObject)_savedata.Parent.Parent;
        }

        private void _CreateTree()
        {
            _savedataRoot = new JObject();
            // The items node is reached through the root's "data" member, as the loader expects.
            _savedata = new JObject();
            _savedataRoot[SaveGameJsonLoader250._kDataItemName] = _savedata;
        }

        /// <summary>
        /// With IS_SAVEGAME_CHECK_KEYS, reports an item saved twice in one subtree.
        /// </summary>
        private void _NameCheck(string itemName)
        {
            if (DebugDefines.IS_SAVEGAME_CHECK_KEYS)
                _logger.AssertIfNot(_savedata[itemName] == null, "item {0} is saved twice", itemName);
        }

        private string _cryptedFileName;

        private JObject _savedataRoot;
        private JObject _savedata;
        ILogger _logger = LoggerFactory.CreateLogger(typeof(SaveGameJsonSaver));
    }
}
