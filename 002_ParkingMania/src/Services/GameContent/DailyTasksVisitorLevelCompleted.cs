/*
 * Advances level-related daily tasks when a level is completed, using the LevelCompleteInfo given
 * at construction. It raises no progress event.
 */
using System;
using ParkingMania.States.Game;
using ParkingMania.Model;
using ParkingMania.Model.LevelModels;
namespace ParkingMania.Services.GameContent
{
    public class DailyTasksVisitorLevelCompleted : IDailyTaskVisitor
    {
        LevelCompleteInfo _info;

        public DailyTasksVisitorLevelCompleted(LevelCompleteInfo info)
        {
            _info = info;
        }
        public override void Visit(DailyTaskCompleteLevel task)
        {
            if (_info.LevelNum != task.LevelNum)
                return;
            task.UpdateProgress(_info.LevelNum, 1);
        }

        public override void Visit(DailyTaskCompleteLevelUsingHandling task)
        {
            // A task with nothing to complete is left alone. Otherwise the level must have been
            // completed in time, and its model type must equal the task's handling.
            if (task.NumToComplete == 0)
                return;
            if (_info.IsLevelCompletedInTime == false)
                return;
            if (_info.LevelModel.Type != task.Handling)
                return;
            task.UpdateProgress(_info.LevelNum, 1);
        }

        public override void Visit(DailyTaskCompleteNumLevels task)
        {
            // Every completed level counts, whichever level it is.
            task.UpdateProgress(_info.LevelNum, 1);
        }

        public override void Visit(DailyTaskEarnMedal task)
        {
            // The medal is read from the static LevelCompleteInfo.LastMedalType, not from _info. A
            // medal at or above the target in enum order counts.
            if (LevelCompleteInfo.LastMedalType < task.TargetMedalType)
                return;
            task.UpdateProgress(_info.LevelNum, 1);
        }
    }
}
