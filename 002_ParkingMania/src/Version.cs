/*
 * Build flags answered as constants, plus the Google Play region and store link read from the
 * engine's game version.
 */
using System;

namespace ParkingMania
{
    public static partial class Version
	{	
		public static bool IsPaid { get { return false; } }
		
		public static bool IsHD { get { return true; } }
		
        public static bool IsTest { get { return false; } }

		/// <summary>
		/// _IsOldAndroid is false, so this gives GPlay.
		/// </summary>
		public static AndroidStore AndroidStore { get { return _IsOldAndroid ? AndroidStore.Amazon : AndroidStore.GPlay; } }
		
		/// <summary>
		/// Depends on whether the engine's game version saves on the server.
		/// </summary>
		public static GPlayRegion GPlayRegion { get { return Ixrivan.Engine.GameVersion.Instance.SaveOnServer ? GPlayRegion.FradeFree : GPlayRegion.FradeNoServer; } }

		public static bool IsOnline { get { return true; } }

		public static string StoreLink
        {
            get { return Ixrivan.Engine.GameVersion.Instance.GameInfo["storeLink"]; }
        }

		public static string AppVersion { get { return ""; } }

		/// <summary>
		/// The iOS build runs on no Android.
		/// </summary>
		private static bool _IsOldAndroid { get { return false; } }

	}
}
