/*
 * The two currencies, money and tickets; Money is zero and so is the default.
 */
namespace ParkingMania.Services
{
	public enum CurrencyType
	{
		Money,
		Ticket
	}
}
