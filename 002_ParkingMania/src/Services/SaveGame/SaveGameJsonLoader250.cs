using System;
using Ixrivan.Engine.Storage;
using Newtonsoft.Json.Linq;
using Ixrivan.Engine.Services;

namespace ParkingMania.Services.SaveGame
{
    public partial class SaveGameJsonLoader250 : ILoader
    {
        public const int VERSION = 250;

        public SaveGameJsonLoader250(string cryptedFileName = "250.sav")
        {
            _cryptedFileName = cryptedFileName;
        }

        public int LoaderVersion { get { return VERSION; } }

        public void OnLoadCompleted()
        {
        }

        /// <summary>
        /// Asserts that the item exists and, for array elements, that its stored index equals the
        /// requested one.
        /// </summary>
        public void EnterSubtree(string itemName, int arrayElement = -1)
        {
            string message = String.Format("item {0}", itemName);
            if (arrayElement != -1)
                message += String.Format(", index {0}", arrayElement);

            _logger.AssertIfNot(_loadedData[itemName] != null, message + " is missing");

            var obj = _loadedData[itemName];
            int arrElem = -1;
            if (arrayElement != -1)
            {
                arrElem = (int)obj[ARRAY_ELEMENT];
                _logger.AssertIfNot(arrElem == arrayElement, "{0} has index {1}", message, arrElem);
            }
            // Only one level of parent is tracked here; LeaveSubtree recovers deeper levels
            // through JObject.Parent.
            _loadedDataRoot = _loadedData;
            _loadedData = (JObject)obj;
        }

        public void LeaveSubtree()
        {
            _loadedData = _loadedDataRoot;
            _loadedDataRoot = (JObject)_loadedDataRoot.Parent;
        }

        /// <summary>
        /// The actual data is the child stored under _kDataItemName, not the root object itself.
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
