using System;
using ParkingMania.Services;
using ParkingMania.Services.Facebook;

namespace ParkingMania.SocialNetwork.Platforms
{
    /// <summary>
    /// Facebook: the session the player logs in to (Facebook.OpenActiveSession) and out of
    /// (Facebook.CloseActiveSessionAndClearTokenInformation).
    /// </summary>
    public static class FbManager
    {
        public static IFacebook Facebook { get; private set; }

        /// <summary>
        /// Raised when the session opens or closes.
        /// </summary>
        public static event Action AuthenticationChanged = delegate { };

        public static bool IsAvailable { get { return ServicesAvailability.IsFacebookAvailable; } }

        /// <summary>
        /// Raised on the game's thread at each step of the game's sync with Facebook: the login,
        /// the check of the permission to publish, the publishing, and how it ended.
        /// </summary>
        public static event Action<FbSyncState> SyncStateChanged = delegate { };

        public static FbSyncState SyncState
        {
            get { return _syncState; }
            set
            {
                _syncState = value;
                SyncStateChanged(value);
            }
        }

        static FbSyncState _syncState;

        public static void Init(IFacebook facebook)
        {
            Facebook = facebook;
            Facebook.SessionStateChanged += () => AuthenticationChanged();
        }
    }
}
