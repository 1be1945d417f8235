/*
 * Gives each game sound a constant that holds its asset name, and keeps a list of the same names
 * for preloading. It also names two engine sound folders and eight car kinds. The list and the
 * constants hold the same names and must change together.
 */
using System.Collections.Generic;

namespace ParkingMania.Services.Data
{
    public static class Sounds
    {
        /// <summary>
        /// Holds the same 32 names as the constants below, one entry for each; a new sound needs
        /// both an entry here and a constant.
        /// </summary>
        private static readonly List<string> sGameSoundsForPreload = new List<string>(new string[]
            {
                "beep/bus2",
                "beep/car1",
                "beep/car3",
                "beep/moto1",
                "beep/truck1",
                "beep/truck2",
                "alarm1",
                "alarm2",
                "signal1_1",
                "signal1_2",
                "signal2_1",
                "signal2_2",
                "signal3_1",
                "hit1",
                "collision_1",
                "collision_2",
                "reslose",
                "resgain",
                "objdone",
                "checkpoint",
                "whip",
                "stamp",
                "moto2",
                "magic_bells",
                "levelwin3",
                "levelwin4",
                "levelwin5",
                "gamewin",
                "stickers/booster_open",
                "stickers/sticker_slide",
                "stickers/sticker_complete",
                "click_sounds_main_plastic_small_02"
            });

        public static void PreloadGameSounds()
        {
        }

        /// <summary>
        /// Folder prefixes, each ending in a slash.
        /// </summary>
        private const string EngineDir = "engine/";

        private const string EngineStartDir = "enginestart/";

        public const string BeepBus2 = "beep/bus2";

        public const string BeepCar1 = "beep/car1";

        public const string BeepCar3 = "beep/car3";

        public const string BeepMoto1 = "beep/moto1";

        public const string BeepTruck1 = "beep/truck1";

        public const string BeepTruck2 = "beep/truck2";

        public const string Alarm1 = "alarm1";

        public const string Alarm2 = "alarm2";

        public const string Signal1_1 = "signal1_1";

        public const string Signal1_2 = "signal1_2";

        public const string Signal2_1 = "signal2_1";

        public const string Signal2_2 = "signal2_2";

        public const string Signal3_1 = "signal3_1";

        /// <summary>
        /// From here on, the constant names say what a sound is for and the values name the asset;
        /// the two differ, as with BoundsHit and "hit1".
        /// </summary>
        public const string BoundsHit = "hit1";

        public const string CarHit = "collision_1";

        public const string TrafficHit = "collision_2";

        public const string LooseLife = "reslose";

        public const string BonusGain = "resgain";

        public const string ObjectiveDone = "objdone";

        public const string Checkpoint = "checkpoint";

        public const string Whip = "whip";

        public const string Stamp = "stamp";

        public const string MagicBells = "magic_bells";

        public const string LevelWin3 = "levelwin3";

        public const string LevelWin4 = "levelwin4";

        public const string LevelWin5 = "levelwin5";

        public const string LevelMedalWin = "gamewin";

        public const string RedLightWhistle = "moto2";

        public const string BoosterOpen = "stickers/booster_open";

        public const string StickerSlide = "stickers/sticker_slide";

        public const string StickerComplete = "stickers/sticker_complete";

        public const string ButtonPressed = "click_sounds_main_plastic_small_02";
 
        public enum CarType
        {
            Buggy,
            Bus,
            CarSedan,
            Jeep,
            Motorcycle,
            Tractor,
            Truck,
            Waggon
        }
    }
}
