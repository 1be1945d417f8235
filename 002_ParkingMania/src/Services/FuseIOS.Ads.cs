using ParkingMania.Services.Ads;

namespace ParkingMania.Services
{
    /// <summary>
    /// The in-house ads are heard as Fuse's own: an ad shown is counted, an ad hidden closes as
    /// Fuse's do, and an ad watched rewards its zone through RewardedVideoWatched.
    /// </summary>
    partial class FuseIOS : IAdListener
    {
        public void AdShown()
        {
            RegisterEvent("Ad shown", "Provider", "AdTorralio", null);
        }

        public void AdHidden()
        {
            RaiseAdWillClose();
        }

        public void RewardedVideoWatched(string zone)
        {
            RaiseRewardedVideoWatched(zone);
        }
    }
}
