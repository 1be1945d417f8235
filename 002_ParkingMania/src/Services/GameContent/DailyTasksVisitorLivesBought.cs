/*
 * Adds the number of bought car lives to life-buying tasks and raises TaskProgressed. Setup must
 * give the count before tasks are visited, and -1 fills the level slot.
 */
namespace ParkingMania.Services.GameContent
{
    public class DailyTasksVisitorLivesBought : IDailyTaskVisitorProgress
    {
        int _livesNum;

        public DailyTasksVisitorLivesBought()
        {

        }

        public void Setup(int livesNum)
        {
            _livesNum = livesNum;
        }

        public override void Visit(DailyTaskBuyCarLives task)
        {
            task.UpdateProgress(-1, _livesNum);
            RaiseTaskProgressed(task);
        }
    }
}
