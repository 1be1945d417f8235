/*
 * Where a friend comes from: one of three networks or a fake entry.
 */
namespace ParkingMania.Services.Friends
{
	public enum FriendType
	{
		Facebook,
		GameCenter,
		GoogleGames,
		Fake
	}
}
