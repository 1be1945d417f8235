namespace ParkingMania.Services.Friends
{
	/// <summary>
	/// Friend entry for the Fake friend type.
	/// </summary>
	public class FriendFake : Friend
	{
	}
}
