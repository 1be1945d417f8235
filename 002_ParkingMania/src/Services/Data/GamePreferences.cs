using System;
using Ixrivan.Engine.Services.Localization;
using Ixrivan.Framework.Services.Storage;
using ParkingMania.Services.SaveGame;
using ParkingMania.Services.GameContent;

namespace ParkingMania.Services.Data
{
    /// <summary>
    /// Player settings and one-time flags. Every first-time flag starts true until the matching
    /// screen has been shown.
    /// </summary>
    public class GamePreferences : ISaveable
    {
        private float _accelerometerPrecision = 1f;
        public float AccelerometerPrecision { set { _accelerometerPrecision = value; } }

        public bool IsRotWheel1080Degrees;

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
        /// New players start with the rotating wheel and the single throttle.
        /// </summary>
        public ControlsType ControlType = ControlsType.Rotate;

        public ThrottleType ThrottleType = ThrottleType.Single;

        public RankType SavedRankType { get; set; }

        public bool MusicEnabled = true;

        public bool SoundsEnabled = true;

        public bool VibrationEnabled = true;

        public bool ControlsFlipped = false;

        /// <summary>
        /// Defaults to English until a saved or chosen locale replaces it.
        /// </summary>
        public Locale Locale = Locale.En;
        
        private bool _isNeedRateApp;
        public bool IsNeedRateApp { set { _isNeedRateApp = value; } }

        private string _appVersion = "0.0.0.0";

        public bool IsWeatherAvailable;

        public void OnSave(ISaver saverLocal, ISaver saverServer)
        {
        }

        public void OnLoad(ILoader loader)
        {
        }
    }

    /// <summary>
    /// The numeric values are fixed, so keep them stable if they are stored.
    /// </summary>
    public enum ControlsType
    {
        Rotate = 0,
        RotateCenter = 1,
        Joystick = 2,
    }

    public enum ThrottleType
    {
        Standard = 0,
        Single = 1,
        Drag = 2
    }
}
