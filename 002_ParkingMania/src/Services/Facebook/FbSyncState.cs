/*
 * Stages of a sync: idle, three in-progress steps, then Ok or Fail.
 */
namespace ParkingMania.Services.Facebook
{
	public enum FbSyncState
	{
		Idle,
		InProgressLogin,
		InProgressCheck,
		InProgressSync,
		Ok,
		Fail
	}
}
