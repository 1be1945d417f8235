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

        public static void Init(IFacebook facebook)
        {
            Facebook = facebook;
            Facebook.SessionStateChanged += () => AuthenticationChanged();
        }
    }
}
