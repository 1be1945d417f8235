/*
 * A friend's gender; Unknown is first, so an unset value reads as Unknown.
 */
namespace ParkingMania.Services.Friends
{
	public enum FriendGender
	{
		Unknown,
		Male,
		Female
	}
}
