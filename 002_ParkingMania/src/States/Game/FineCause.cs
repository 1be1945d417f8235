/*
 * Causes of a fine: a red light, car damage or traffic damage.
 */
namespace ParkingMania.States.Game
{
	public enum FineCause
	{
		RedLight,
		CarDamage,
		TrafficDamage
	}
}
