/*
 * Car colours in alphabetical order, with None placed among them rather than first.
 */
namespace ParkingMania.Services.Data
{
	public enum CarColor
	{
		Black,
		Blue,
		Brown,
		Green,
		None,
		Orange,
		Purple,
		Red,
		White,
		Yellow
	}
}
