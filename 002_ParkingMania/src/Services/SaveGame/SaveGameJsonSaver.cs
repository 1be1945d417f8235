using System;
using Ixrivan.Engine.Services;
using Ixrivan.Engine.Storage;
using Newtonsoft.Json.Linq;

namespace ParkingMania.Services.SaveGame
{
    public class SaveGameJsonSaver : ISaver
    {
        public const int VERSION = 250;
        public const string FILENAME = "250.sav";
        public const string JSON_FILENAME = "data.json";
        /// <summary>
        /// Key used to XOR the saved file.
        /// </summary>
        public const uint XOR_KEY = 1843160619;

        public JObject JsonObject { get { return _savedataRoot; } }

        public int SaverVersion { get { return VERSION; } }

        public void SaveItem(string itemName, int i)
        {
            _NameCheck(itemName);
            _savedata[itemName] = i;
        }

        /// <summary>
        /// DateTime is stored as Unix epoch time.
        /// </summary>
        public void SaveItem(string itemName, DateTime value)
        {
            SaveItem(itemName, value.ToUnixEpochTime());
        }
        
        /// <summary>
        /// TimeSpan is stored as its string form.
        /// </summary>
        public void SaveItem(string itemName, TimeSpan value)
        {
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

        /// <summary>
        /// Stored as double, so values above 2^53 lose precision.
        /// </summary>
        public void SaveItem(string itemName, ulong value)
        {
            _NameCheck(itemName);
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

        public void SaveToStorage()
        {
        }

        public void EnterSubtree(string itemName, int arrayElement = -1) { }
        public void LeaveSubtree() { }

        private void _NameCheck(string itemName)
        {
        }

        private JObject _savedataRoot;
        private JObject _savedata;
        ILogger _logger = LoggerFactory.CreateLogger(typeof(SaveGameJsonSaver));
    }
}
