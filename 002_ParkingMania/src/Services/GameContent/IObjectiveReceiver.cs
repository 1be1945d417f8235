/*
 * Takes objectives as they are added and as they are done.
 */
namespace ParkingMania.Services.GameContent
{
	public interface IObjectiveReceiver
	{
		void ObjectiveDone(Objective objective);
		void AddObjective(Objective objective);
	}
}
