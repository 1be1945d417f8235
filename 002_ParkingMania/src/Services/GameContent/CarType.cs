/*
 * Whether a car is bought in-app or with local money.
 */
namespace ParkingMania.Services.GameContent
{
	public enum CarType
	{
		InAppCar,
		LocalMoneyCar
	}
}
