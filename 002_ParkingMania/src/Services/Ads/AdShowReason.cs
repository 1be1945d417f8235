/*
 * Occasions for showing an ad, from entering a level to rewarded videos.
 */
namespace ParkingMania.Services.Ads
{
	public enum AdShowReason
	{
		EnterToLevel,
		ExitToMenu,
		GameStart,
		NextLevel,
		RestartLevel,
		CancelledPurchase,
		RewardedVideo,
		MpLevelFinished
	}
}
