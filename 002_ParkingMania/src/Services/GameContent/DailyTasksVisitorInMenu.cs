/*
 * Advances booster-opening tasks, passing the opened booster's type as the amount. Unlike the
 * progress visitors, it raises no event.
 */
namespace ParkingMania.Services.GameContent
{
    public class DailyTasksVisitorInMenu : IDailyTaskVisitor
    {
        BoosterType? _boosterOpened;
        
        public DailyTasksVisitorInMenu()
        {
            
        }

        public void Setup(BoosterType type)
        {
            _boosterOpened = type;
        }

        public override void Visit(DailyTaskOpenBooster task)
        {
            // Setup must run first, because casting the unset nullable throws
            // InvalidOperationException.
            task.UpdateProgress(-1, (int)_boosterOpened);
        }
    }
}
