/*
 * Base of every daily-task visitor. It has one empty virtual Visit per task type, so a visitor
 * overrides only the task types it reacts to, and the rest do nothing.
 */
namespace ParkingMania.Services.GameContent
{
    public abstract class IDailyTaskVisitor
    {
        /// <summary>
        /// The overload is chosen by the compile-time type of the task argument. Overriding one
        /// overload leaves the others empty, as the progress and menu visitors do.
        /// </summary>
        public virtual void Visit(DailyTaskBuyCarLives task) { }
        public virtual void Visit(DailyTaskCollectCoins task) { }
        public virtual void Visit(DailyTaskCompleteLevel task) { }
        public virtual void Visit(DailyTaskCompleteLevelUsingHandling task) { }
        public virtual void Visit(DailyTaskCompleteNumLevels task) { }
        public virtual void Visit(DailyTaskEarnMedal task) { }
        public virtual void Visit(DailyTaskExchangeCoins task) { }
        public virtual void Visit(DailyTaskLOTD task) { }
        public virtual void Visit(DailyTaskOpenBooster task) { }
        public virtual void Visit(DailyTaskParkColor task) { }
        public virtual void Visit(DailyTaskParkPlaneTrailer task) { }
        public virtual void Visit(DailyTaskParkSubType task) { }
        public virtual void Visit(DailyTaskParkTrailers task) { }
    }
}
