/*
 * Whether multiplayer uses a local or a worldwide server.
 */
namespace ParkingMania.Services.Multiplayer
{
	public enum ServerType
	{
		Local,
		Worldwide
	}
}
