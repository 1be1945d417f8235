/*
 * An ISaver that calls a callback before passing each call on to the saver it wraps. Every member,
 * including SaveToStorage and the subtree calls, fires the callback first, so SaveGameService sees
 * which saver each operation reaches. The version comes from the wrapped saver.
 */
using System;
using Newtonsoft.Json.Linq;
using Ixrivan.Engine.Services;

namespace ParkingMania.Services.SaveGame
{
    internal class SaverProxy : ISaver
    {
        public int SaverVersion { get { return _saver.SaverVersion; } }

        public void SaveItem(string itemName, int value)
        {
            // The callback runs before the wrapped call, even if that call then throws.
            _onSaveItemCallback.Invoke();
            _saver.SaveItem(itemName, value);
        }

        public void SaveItem(string itemName, DateTime value)
        {
            _onSaveItemCallback.Invoke();
            // Passed on as a DateTime; the wrapped saver picks its stored form.
            _saver.SaveItem(itemName, value);
        }

        public void SaveItem(string itemName, TimeSpan value)
        {
            _onSaveItemCallback.Invoke();
            _saver.SaveItem(itemName, value);
        }

        public void SaveItem(string itemName, float value)
        {
            _onSaveItemCallback.Invoke();
            _saver.SaveItem(itemName, value);
        }

        public void SaveItem(string itemName, bool value)
        {
            _onSaveItemCallback.Invoke();
            _saver.SaveItem(itemName, value);
        }

        public void SaveItem(string itemName, long value)
        {
            _onSaveItemCallback.Invoke();
            _saver.SaveItem(itemName, value);
        }

        public void SaveItem(string itemName, ulong value)
        {
            _onSaveItemCallback.Invoke();
            _saver.SaveItem(itemName, value);
        }

        public void SaveItem(string itemName, string value)
        {
            _onSaveItemCallback.Invoke();
            _saver.SaveItem(itemName, value);
        }
    
        public void SaveItem(string itemName, JObject value)
        {
            _onSaveItemCallback.Invoke();
            _saver.SaveItem(itemName, value);
        }        

        public void SaveToStorage()
        {
            _onSaveItemCallback.Invoke();
            _saver.SaveToStorage();
        }
        
        public void EnterSubtree(string itemName, int arrayElement = -1)
        {
            _onSaveItemCallback.Invoke();
            _saver.EnterSubtree(itemName, arrayElement);
        }
        
        public void LeaveSubtree()
        {
            _onSaveItemCallback.Invoke();
            _saver.LeaveSubtree();
        }

        /// <summary>
        /// Both arguments are used on every call, so neither may be null.
        /// </summary>
        public SaverProxy(ISaver saver, Action onSaveItemCallback)
        {
            _saver = saver;
            _onSaveItemCallback = onSaveItemCallback;
        }

        private ISaver _saver;
        private Action _onSaveItemCallback;
    }
}
