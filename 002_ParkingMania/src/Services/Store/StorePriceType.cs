/*
 * Local or Shop price kind; Local is zero and so is the default.
 */
namespace ParkingMania.Services.Store
{
	public enum StorePriceType
	{
		Local,
		Shop
	}
}
