using System;
using Ixrivan.Engine.Storage;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using Ixrivan.Engine.Services;

namespace ParkingMania.Services.SaveGame
{
    public class SaveGameService
    {
        private SaveGameService()
        {
        }

        public bool IsLoaded { private set; get; }

        public static SaveGameService Instance { get { return _instance; } }

        /// <summary>
        /// Resets the mode first so the proxy callbacks can detect whether local and server saving
        /// are mixed in one save.
        /// </summary>
        public void Save(IEnumerable<ISaveable> saveables, String reason) {
            _saveMode = SaveMode.None;
            foreach (var saveable in saveables)
            {
                saveable.Save(_saver);
            }
            _saver.SaveToStorage();
        }

        /// <summary>
        /// Loads from the default loader only.
        /// </summary>
        public void Load(IEnumerable<ISaveable> saveables)
        {
            _Load(saveables, SaveGameLoaders.Default, null);
        }

        public void LoadWithCustomServerLoader(IEnumerable<ISaveable> saveables, ILoader serverProfileLoader)
        {
            _Load(saveables, SaveGameLoaders.Default, serverProfileLoader);
        }

        /// <summary>
        /// With a secondary loader both are combined. The savers are built only after loading, so
        /// Save before any Load has no saver.
        /// </summary>
        private void _Load(IEnumerable<ISaveable> saveables, ILoader primaryLoader, ILoader secondaryLoader)
        {
            ILoader mainLoader = primaryLoader;
            if (secondaryLoader != null)
                mainLoader = new CombinedLoader(primaryLoader, secondaryLoader);

            foreach (var saveable in saveables)
            {
                saveable.Load(mainLoader);
            }
            
            SaverProxy localSaver = new SaverProxy(_saverLocal, _OnSaveItemOperationLocal);
            SaverProxy serverSaver = new SaverProxy(_saverServer, _OnSaveItemOperationServer);
            _saver = new CombinedSaver(localSaver, serverSaver);

            _didTryLoad = true;
            IsLoaded = true;
        }

        /// <summary>
        /// Logs when a local save item follows a server one within the same save.
        /// </summary>
        private void _OnSaveItemOperationLocal()
        {
            if (_saveMode == SaveMode.Server)
                _logger.Error("saving method was {0}", _saveMode);
            _saveMode = SaveMode.Local;
        }

        private void _OnSaveItemOperationServer()
        {
            if (_saveMode == SaveMode.Local)
                _logger.Error("saving method was {0}", _saveMode);
            _saveMode = SaveMode.Server;
        }
        
        private static readonly SaveGameService _instance = new SaveGameService();
        private ISaver _saver = null;
        private ISaver _saverLocal = null;
        private ISaver _saverServer = null;
        private static ILogger _logger = LoggerFactory.CreateLogger(typeof(SaveGameService));

        private enum SaveMode
        {
            Local,
            Server,
            None
        }

        SaveMode _saveMode = SaveMode.Local;
        bool _didTryLoad = false;
    }
}
