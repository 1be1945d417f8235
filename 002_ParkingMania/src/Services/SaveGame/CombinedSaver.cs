/*
 * Lets one ISaver stand for two by passing every call to the first saver and then to the second,
 * with the same arguments. If the first saver throws, the second never gets that call. Both savers
 * move into and out of subtrees together, so they write each item at the same path.
 */
using System;
using Newtonsoft.Json.Linq;

namespace ParkingMania.Services.SaveGame
{
    /// <summary>
    /// Writes every operation to both savers, the first one first.
    /// </summary>
    public class CombinedSaver : ISaver
    {
        public CombinedSaver(ISaver saver, ISaver secondSaver)
        {
            _saver = saver;
            _secondSaver = secondSaver;
        }

        /// <summary>
        /// The version is taken from the first saver alone.
        /// </summary>
        public int SaverVersion { get { return _saver.SaverVersion; } }

        public void SaveItem(string itemName, int value) { _saver.SaveItem(itemName, value); _secondSaver.SaveItem(itemName, value); }

        public void SaveItem(string itemName, DateTime value) { _saver.SaveItem(itemName, value); _secondSaver.SaveItem(itemName, value); }

        public void SaveItem(string itemName, TimeSpan value) { _saver.SaveItem(itemName, value); _secondSaver.SaveItem(itemName, value); }

        public void SaveItem(string itemName, float value) { _saver.SaveItem(itemName, value); _secondSaver.SaveItem(itemName, value); }

        public void SaveItem(string itemName, bool value) { _saver.SaveItem(itemName, value); _secondSaver.SaveItem(itemName, value); }

        public void SaveItem(string itemName, long value) { _saver.SaveItem(itemName, value); _secondSaver.SaveItem(itemName, value); }

        public void SaveItem(string itemName, ulong value) { _saver.SaveItem(itemName, value); _secondSaver.SaveItem(itemName, value); }

        public void SaveItem(string itemName, string value) { _saver.SaveItem(itemName, value); _secondSaver.SaveItem(itemName, value); }

        public void SaveItem(string itemName, JObject value) { _saver.SaveItem(itemName, value); _secondSaver.SaveItem(itemName, value); }

        /// <summary>
        /// The first saver writes its storage before the second starts.
        /// </summary>
        public void SaveToStorage()
        {
            _saver.SaveToStorage();
            _secondSaver.SaveToStorage();
        }

        /// <summary>
        /// The array element, -1 by default, is passed unchanged to both savers.
        /// </summary>
        public void EnterSubtree(string itemName, int arrayElement = -1)
        {
            _saver.EnterSubtree(itemName, arrayElement);
            _secondSaver.EnterSubtree(itemName, arrayElement);
        }

        /// <summary>
        /// Each LeaveSubtree pops both savers, so calls must pair with EnterSubtree for both to
        /// stay on one path.
        /// </summary>
        public void LeaveSubtree()
        {
            _saver.LeaveSubtree();
            _secondSaver.LeaveSubtree();
        }

        /// <summary>
        /// Both savers are set only in the constructor.
        /// </summary>
        private ISaver _saver;
        private ISaver _secondSaver;
    }
}
