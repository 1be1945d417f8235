/*
 * Switches that other code reads to change debugging and build behaviour: splash durations, free
 * purchases, sound and music, achievement and rank speed, save-file checks and formats, HTTP
 * logging and store prices. Most are readonly; the few plain static fields can be changed at run
 * time.
 */
namespace ParkingMania
{
	internal static class DebugDefines
	{
		public static readonly float PUBLISHER_SPLASH_TIME_MS = 2000f;
		public static readonly float TORRALIO_SPLASH_TIME_MS = 2000f;

        public static bool IS_FREE_PURCHASES = false;
		public static bool IS_MULTIPLAYER_OPEN = false;
		public static bool IS_FBSYNC_DEBUG = false;
        public static readonly bool IS_FB_FAKE_RECORDS = false;

		public static readonly bool SOUND_ENABLED = true;
		public static readonly bool MUSIC_ENABLED = true;

        public static readonly bool FAST_ACHIEVEMENTS = false;
		public static readonly bool FAST_RANKS = false;
        
		/// <summary>
		/// When true, SaveGameJsonSaver asserts on an item name saved twice in one subtree.
		/// </summary>
		public static readonly bool IS_SAVEGAME_CHECK_KEYS = false;
        public static readonly bool IS_SAVEGAME_SAVING_DISABLED = false;
        public static readonly bool IS_SAVEGAME_LOADING_DISABLED = false;
        
        /// <summary>
        /// Default for SaveGameJsonSaver.IsSavingPlainJson.
        /// </summary>
        public static readonly bool IS_SAVING_PLAIN_JSON = false;
        /// <summary>
        /// Default for SaveGameJsonLoader250.IsLoadingPlainJson.
        /// </summary>
        public static readonly bool IS_LOADING_PLAIN_JSON = false;
        
        public static bool IS_HTTP_DEBUG = false;

        public static readonly bool NO_STORE_PRICES = false;
		public static readonly bool TEST_SHOP_IDS = false;

        public static readonly bool DEBUG_MENU_ENABLED = false;
	}
}
