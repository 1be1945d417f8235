/*
 * Fixed answers to which outside services this build offers; most are constants and a few are
 * derived from others.
 */
using Ixrivan.Engine.Services;

namespace ParkingMania.Services
{
	public static class ServicesAvailability
	{
		/// <summary>
		/// True, since Facebook and Game Center both report true.
		/// </summary>
		public static bool IsAnySocialNetworkAvailable { get { return IsFacebookAvailable || IsGameCenterAvailable || IsGoogleGamesAvailable; } }
		public static bool IsFacebookAvailable { get { return true; } }
		public static bool IsGameCenterAvailable { get {  return true; } }
		public static bool IsGoogleGamesAvailable { get { return false; } }
		/// <summary>
		/// Ads depend on rewarded video, which depends on IsSupersonicAvailable, so all three are
		/// false.
		/// </summary>
		public static bool IsAdServiceAvailable { get { return IsRewardedVideoAdServiceAvailable; } }
		public static bool IsRewardedVideoAdServiceAvailable { get { return IsSupersonicAvailable; } }
		public static bool IsFuseAvailable { get { return true; } }
		public static bool IsSupersonicAvailable { get { return false; } }
		public static bool IsReplayUploadAvailable { get { return true; } }
        public static bool IsMultiplayerAvailable { get { return true; } }
	}
}
