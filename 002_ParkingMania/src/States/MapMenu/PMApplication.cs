/*
 * Init has to run once before anything reads the data properties. It creates the platform and the
 * save service, builds the data objects and the content services, and seeds one LevelData per pack
 * record. It then collects all saveables and loads them, and imports the legacy save only for a
 * new save. Last it counts the session and tells the content services the local time. Save writes
 * the same saveable list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Ixrivan.Engine.Services;
using Newtonsoft.Json.Linq;
using ParkingMania.Platform;
using ParkingMania.Services.Data;
using ParkingMania.Services.GameContent;
using ParkingMania.Services.SaveGame;
using ParkingMania.Services.Store;

namespace ParkingMania.States.MapMenu
{
    /// <summary>
    /// The player's data. Init creates the platform services, which the content services use,
    /// then the data, and loads it from the save before the menus are built;
    /// Save writes it at the game's save points and on exit.
    /// </summary>
    public static class PMApplication
    {
        /// <summary>
        /// The binary save of the versions before the JSON one, beside the save file. It is read
        /// only while there is no save file yet.
        /// </summary>
        public const string LEGACY_FILENAME = "ParkingMania.dat";

        public static GamePreferences Preferences { get; private set; }

        public static StoreData StoreData { get; private set; }

        public static LevelsData LevelsData { get; private set; }

        public static GameStatsData GameStats { get; private set; }

        public static void Init()
        {
            // Platform services are created before the save service is initialized.
            PlatformServices.Create();
            var service = SaveGameService.Instance;
            service.Init();

            Preferences = new GamePreferences();
            StoreData = new StoreData();
            StoreData.Init();
            LevelsData = new LevelsData();
            GameStats = new GameStatsData();
            GCS.Init();
            // Level data is seeded from the pack records' Num values before the load runs.
            LevelsData.AddMultipleLevels(GCSContentLoader.LevelPacks.Select(p => new LevelData((int)p["Num"])).ToList());
            // This list, in this order with the content services' saveables after the app's own,
            // is what both Load and Save receive.
            _saveables = new List<ISaveable> { Preferences, StoreData, LevelsData, GameStats };
            _saveables.AddRange(GCS.Saveables);

            service.Load(_saveables);
            // Legacy data is imported only into a new save. It stays in memory until the next Save
            // writes it.
            if (service.IsNewSave)
                _LoadLegacySave(Path.Combine(service.Folder, LEGACY_FILENAME));
            // The session count is raised after the load, so it grows from the saved value.
            GameStats.SessionsNum++;
            GCS.OnLoaded(DateTime.Now);
        }

        public static void Save(string reason)
        {
            // Until the save service reports that it is loaded, Save writes nothing.
            if (SaveGameService.Instance.IsLoaded)
                SaveGameService.Instance.Save(_saveables, reason);
        }

        private static void _LoadLegacySave(string fileName)
        {
            // Without a legacy file nothing is imported.
            if (!File.Exists(fileName))
                return;
            try
            {
                using (var stream = File.OpenRead(fileName))
                    ParkingManiaBinarySaveReader.ReadMainData(stream, LevelsData.AllLevels.Count());
            }
            catch (Exception e)
            {
                // Any read failure is logged and the whole import is skipped; no field below has
                // been touched yet.
                _logger.Error("cannot read {0}: {1}", fileName, e.Message);
                return;
            }
            // The reader keeps its result in the static SaveData, which is read after ReadMainData
            // returns.
            var data = ParkingManiaBinarySaveReader.SaveData;
            var levels = new List<LevelData>();
            // Legacy index i becomes level number i + 1, so index 0 is level 1.
            for (int i = 0; i < data.MaxLevelsNum; i++)
                levels.Add(new LevelData(i + 1, (int)data.levelStars[i], data.levelMedal[i], data.levelPassed[i]));
            LevelsData.AddMultipleLevels(levels);
            GameStats.CoinsCollected = (int)data.coinsCount;
            GameStats.TrailersParked = (int)data.parkedTrailersCount;
            GameStats.StaticCarCollisions = (int)data.carsCollideCount;
            StoreData.GoldenCarBought = data.hasGoldenCar;
            // The golden car is also unlocked through the car service, not just flagged in
            // StoreData.
            if (data.hasGoldenCar)
                GCS.CarService.UnlockCarByProductId(ProductId.GoldenCar);
            // Legacy extra lives are added to the current lives, while the other values overwrite.
            StoreData.Lives += data.extraLivesNum;
            StoreData.RemoveAdsBought = data.isAdsStopped;
            // Each legacy pack flag unlocks that product's packs, which raises PackUnlocked.
            if (data.hasLevelPack1)
                GCS.LevelPackService.UnlockPackByProductId(ProductId.LevelPack1);
            if (data.hasLevelPack2)
                GCS.LevelPackService.UnlockPackByProductId(ProductId.LevelPack2);
            if (data.hasLevelPack3)
                GCS.LevelPackService.UnlockPackByProductId(ProductId.LevelPack3);
        }

        /// <summary>
        /// The list starts empty, so Save has a list even before Init fills it.
        /// </summary>
        private static List<ISaveable> _saveables = new List<ISaveable>();
        private static ILogger _logger = LoggerFactory.CreateLogger(typeof(PMApplication));
    }
}
