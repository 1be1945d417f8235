/*
 * Adds the coins from one collection to coin-collecting tasks and raises TaskProgressed. Setup
 * must give the amount before the visitor is handed to tasks.
 */
namespace ParkingMania.Services.GameContent
{
    public class DailyTasksVisitorCoinsCollected : IDailyTaskVisitorProgress
    {
        private int _coinsNum;

        public DailyTasksVisitorCoinsCollected()
        {
            
        }

        public void Setup(int coinsCollected)
        {
            _coinsNum = coinsCollected;
        }

        public override void Visit(DailyTaskCollectCoins task)
        {
            // Passes -1 where the level visitors pass a level number.
            task.UpdateProgress(-1, _coinsNum);
            RaiseTaskProgressed(task);
        }
    }
}
