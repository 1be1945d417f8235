/*
 * A service that OnCarUnlocked tells about an unlocked car.
 */
namespace ParkingMania.Services.GameContent
{
	public interface ICarService
	{
		void OnCarUnlocked(Car car);
	}
}
