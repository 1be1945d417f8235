/*
 * Callbacks for an ad appearing, closing, and a rewarded video watched in a zone.
 */
namespace ParkingMania.Services.Ads
{
	public interface IAdListener
	{
		void AdShown();
		void AdHidden();
		void RewardedVideoWatched(string zone);
	}
}
