/*
 * Holds the player's settings and first-time flags, and moves them to and from saved data by key.
 * OnSave writes each setting through the local saver, and OnLoad reads each one back under the
 * same key, with the current value as the default. A setting that was never saved therefore keeps
 * its starting value. The controls read two of these when they are built: ControlsFlipped, and
 * IsRotWheel1080Degrees for the rotating wheel.
 */
using System;
using Ixrivan.Engine.Services.Localization;
using ParkingMania.Services.SaveGame;
using ParkingMania.Services.GameContent;

namespace ParkingMania.Services.Data
{
    public class GamePreferences : ISaveable
    {
        private float _accelerometerPrecision = 1f;
        public float AccelerometerPrecision { get { return _accelerometerPrecision; } set { _accelerometerPrecision = value; } }

        /// <summary>
        /// RotatingWheel turns 135 degrees each way without this setting and 540 degrees each way
        /// with it.
        /// </summary>
        public bool IsRotWheel1080Degrees;

        /// <summary>
        /// Every first-time flag starts true until code sets it to false.
        /// </summary>
        public bool IsFirstLaunch = true;
        
        public bool IsFirstTimeLevelsMenu = true;
        public bool IsFirstMultiplayerGame = true;
        public bool IsFirstTimeMultiplayerMenuHelp = true;
        public bool IsFirstLaunchLOTD = true;
        public bool IsFirstTimeLoosingLife = true;
        public bool IsFirstTimeDailyTasksMenu = true;
        public bool IsFirstTimeStickerbookMenu = true;
        public bool IsFirstTimeLottery = true;

        /// <summary>
        /// Defaults: rotating wheel steering and the Single throttle.
        /// </summary>
        public ControlsType ControlType = ControlsType.RotatingWheel;

        public ThrottleType ThrottleType = ThrottleType.Single;

        public RankType SavedRankType { get; set; }

        public bool MusicEnabled = true;

        public bool SoundsEnabled = true;

        public bool VibrationEnabled = true;

        /// <summary>
        /// Read by the InitControl method of each touch control.
        /// </summary>
        public bool ControlsFlipped = false;

        public Locale Locale = Locale.en;
        
        private bool _isNeedRateApp;
        /// <summary>
        /// Can only be set from outside, but its value is still saved and loaded.
        /// </summary>
        public bool IsNeedRateApp { set { _isNeedRateApp = value; } }

        private string _appVersion = "0.0.0.0";

        public bool IsWeatherAvailable;

        public void OnSave(ISaver saverLocal, ISaver saverServer)
        {
            // Each key here must match the one in OnLoad exactly. If a key is renamed, the old
            // saved value is no longer read and the setting falls back to its starting value.
            saverLocal.Save("AccelerometerPrecision", _accelerometerPrecision);
            saverLocal.Save("IsRotWheel1080Degrees", IsRotWheel1080Degrees);
            saverLocal.Save("IsFirstLaunch", IsFirstLaunch);
            saverLocal.Save("IsFirstTimeLevelsMenu", IsFirstTimeLevelsMenu);
            saverLocal.Save("IsFirstMultiplayerGame", IsFirstMultiplayerGame);
            saverLocal.Save("IsFirstTimeMultiplayerMenuHelp", IsFirstTimeMultiplayerMenuHelp);
            saverLocal.Save("IsFirstLaunchLOTD", IsFirstLaunchLOTD);
            saverLocal.Save("IsFirstTimeLoosingLife", IsFirstTimeLoosingLife);
            saverLocal.Save("IsFirstTimeDailyTasksMenu", IsFirstTimeDailyTasksMenu);
            saverLocal.Save("IsFirstTimeStickerbookMenu", IsFirstTimeStickerbookMenu);
            saverLocal.Save("IsFirstTimeLottery", IsFirstTimeLottery);
            saverLocal.Save("ControlType", ControlType);
            saverLocal.Save("ThrottleType", ThrottleType);
            saverLocal.Save("SavedRankType", SavedRankType);
            saverLocal.Save("MusicEnabled", MusicEnabled);
            saverLocal.Save("SoundsEnabled", SoundsEnabled);
            saverLocal.Save("VibrationEnabled", VibrationEnabled);
            saverLocal.Save("ControlsFlipped", ControlsFlipped);
            saverLocal.Save("Locale", Locale);
            saverLocal.Save("IsNeedRateApp", _isNeedRateApp);
            saverLocal.Save("AppVersion", _appVersion);
            saverLocal.Save("IsWeatherAvailable", IsWeatherAvailable);
        }

        /// <summary>
        /// A missing item keeps the value the field starts with.
        /// </summary>
        public void OnLoad(ILoader loader)
        {
            // Example: a save without "IsWeatherAvailable" leaves it false, its starting value.
            _accelerometerPrecision = loader.Load("AccelerometerPrecision", _accelerometerPrecision);
            IsRotWheel1080Degrees = loader.Load("IsRotWheel1080Degrees", IsRotWheel1080Degrees);
            IsFirstLaunch = loader.Load("IsFirstLaunch", IsFirstLaunch);
            IsFirstTimeLevelsMenu = loader.Load("IsFirstTimeLevelsMenu", IsFirstTimeLevelsMenu);
            IsFirstMultiplayerGame = loader.Load("IsFirstMultiplayerGame", IsFirstMultiplayerGame);
            IsFirstTimeMultiplayerMenuHelp = loader.Load("IsFirstTimeMultiplayerMenuHelp", IsFirstTimeMultiplayerMenuHelp);
            IsFirstLaunchLOTD = loader.Load("IsFirstLaunchLOTD", IsFirstLaunchLOTD);
            IsFirstTimeLoosingLife = loader.Load("IsFirstTimeLoosingLife", IsFirstTimeLoosingLife);
            IsFirstTimeDailyTasksMenu = loader.Load("IsFirstTimeDailyTasksMenu", IsFirstTimeDailyTasksMenu);
            IsFirstTimeStickerbookMenu = loader.Load("IsFirstTimeStickerbookMenu", IsFirstTimeStickerbookMenu);
            IsFirstTimeLottery = loader.Load("IsFirstTimeLottery", IsFirstTimeLottery);
            ControlType = loader.Load("ControlType", ControlType);
            ThrottleType = loader.Load("ThrottleType", ThrottleType);
            SavedRankType = loader.Load("SavedRankType", SavedRankType);
            MusicEnabled = loader.Load("MusicEnabled", MusicEnabled);
            SoundsEnabled = loader.Load("SoundsEnabled", SoundsEnabled);
            VibrationEnabled = loader.Load("VibrationEnabled", VibrationEnabled);
            ControlsFlipped = loader.Load("ControlsFlipped", ControlsFlipped);
            Locale = loader.Load("Locale", Locale);
            _isNeedRateApp = loader.Load("IsNeedRateApp", _isNeedRateApp);
            _appVersion = loader.Load("AppVersion", _appVersion);
            IsWeatherAvailable = loader.Load("IsWeatherAvailable", IsWeatherAvailable);
        }
    }

    /// <summary>
    /// The numbers are set explicitly, so reordering the names does not change them; Single is the
    /// default in GamePreferences.
    /// </summary>
    public enum ThrottleType
    {
        Standard = 0,
        Single = 1,
        Drag = 2
    }
}
