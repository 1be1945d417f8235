/*
 * An ad source with a name that caches and shows ads per zone string.
 */
namespace ParkingMania.Services.Ads
{
	internal interface IAd
	{
		string Name { get; }
		void ShowAd(string zone);
		void CacheAd(string zone);
		bool IsAdCached(string zone);
	}
}
