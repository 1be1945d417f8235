/*
 * Singleton that connects the save pieces. Init prepares one loader and two savers for the file in
 * Folder. A load hands that loader, combined with an optional server profile loader, to every
 * saveable, then wraps the two savers in proxies that report which one each write goes to. Save
 * needs a prior load, since it writes through those proxies; each saveable gets both proxies, and
 * the combined saver then writes storage.
 */
using System;
using System.IO;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using Ixrivan.Engine.Services;

namespace ParkingMania.Services.SaveGame
{
    using Path = System.IO.Path;

    public class SaveGameService
    {
        private SaveGameService()
        {
        }

        /// <summary>
        /// False after Init and true once a load has run.
        /// </summary>
        public bool IsLoaded { private set; get; }

        public static SaveGameService Instance { get { return _instance; } }

        /// <summary>
        /// The folder of the save file: unless set before Init, the user's personal folder (the
        /// app's Documents on iOS), made if it is missing.
        /// </summary>
        public string Folder { get; set; } = Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.Create);

        /// <summary>
        /// Folder joined with 250.sav.
        /// </summary>
        private string FileName { get { return Path.Combine(Folder, SaveGameJsonSaver.FILENAME); } }

        /// <summary>
        /// Reads the save file. Without a readable one the default loader gives every item its
        /// default. The local saver writes the file back; the server profile goes nowhere here.
        /// </summary>
        public void Init()
        {
            var loader = new SaveGameJsonLoader250(FileName);
            SaveGameLoaders.Default = loader.LoadFromStorage() ? (ILoader)loader : new SaveGameDefaultLoader();
            // The saver writes to the same file the loader read.
            SaveGameSavers.Default = new SaveGameJsonSaver(FileName);
            _saverLocal = SaveGameSavers.Default;
            _saverServer = new SaveGameDefaultSaver();
            IsLoaded = false;
        }

        /// <summary>
        /// True when Init found no save file to read.
        /// </summary>
        public bool IsNewSave { get { return SaveGameLoaders.Default is SaveGameDefaultLoader; } }

        public void Save(IEnumerable<ISaveable> saveables, String reason) {
            // The mode is reset for each save, and the proxies' callbacks track writes from here
            // on.
            _saveMode = SaveMode.None;
            foreach (var saveable in saveables)
            {
                // _localSaver and _serverSaver are set in _Load, so they are null until a load has
                // run.
                saveable.OnSave(_localSaver, _serverSaver);
            }
            _saver.SaveToStorage();
        }

        public void Load(IEnumerable<ISaveable> saveables)
        {
            // Uses the loader Init picked, so Init must run first.
            _Load(saveables, SaveGameLoaders.Default, null);
        }

        public void LoadWithCustomServerLoader(IEnumerable<ISaveable> saveables, ILoader serverProfileLoader)
        {
            _Load(saveables, SaveGameLoaders.Default, serverProfileLoader);
        }

        private void _Load(IEnumerable<ISaveable> saveables, ILoader primaryLoader, ILoader secondaryLoader)
        {
            ILoader mainLoader = primaryLoader;
            if (secondaryLoader != null)
                mainLoader = new CombinedLoader(primaryLoader, secondaryLoader);

            foreach (var saveable in saveables)
            {
                saveable.OnLoad(mainLoader);
            }
            
            // New proxies on every load, around the same two savers from Init.
            SaverProxy localSaver = new SaverProxy(_saverLocal, _OnSaveItemOperationLocal);
            SaverProxy serverSaver = new SaverProxy(_saverServer, _OnSaveItemOperationServer);
            _saver = new CombinedSaver(localSaver, serverSaver);
            _localSaver = localSaver;
            _serverSaver = serverSaver;

            _didTryLoad = true;
            IsLoaded = true;
        }

        private void _OnSaveItemOperationLocal()
        {
            // Logs whenever a local write follows a server write since the last reset; local,
            // server, local logs at both switches.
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
        private ISaver _localSaver;
        private ISaver _serverSaver;
        private static ILogger _logger = LoggerFactory.CreateLogger(typeof(SaveGameService));

        private enum SaveMode
        {
            Local,
            Server,
            None
        }

        /// <summary>
        /// Starts at Local; Save resets it to None.
        /// </summary>
        SaveMode _saveMode = SaveMode.Local;
        bool _didTryLoad = false;
    }
}
