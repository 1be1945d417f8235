/*
 * Turns a tap on a daily task into navigation. The menu hands the task this visitor, and its Visit
 * raises either StartLevel with a level number or OpenMenu with a menu path string for whoever
 * subscribed. A completed task usually does nothing, but booster and parking tasks open their menu
 * even when done. Task types without an override fall through to the empty base Visit, and the tap
 * has no effect.
 */
using System;
using ParkingMania.States.Game;
using ParkingMania.Model;
using ParkingMania.Model.LevelModels;

namespace ParkingMania.Services.GameContent
{
    public class DailyTasksVisitorMenuInput : IDailyTaskVisitor
    {
        /// <summary>
        /// Both handler fields start as empty delegates, so raising either event with no subscriber
        /// does nothing.
        /// </summary>
        private Action<int> _currentStartLevel = delegate { };
        public event Action<int> StartLevel
        {
            add
            {
                _currentStartLevel += value;
            }
            remove
            {
                _currentStartLevel -= value;
            }
        }

        private Action<string> _currentOpenMenu = delegate { };
        public event Action<string> OpenMenu
        {
            add
            {
                _currentOpenMenu += value;
            }
            remove
            {
                _currentOpenMenu -= value;
            }
        }

        /// <summary>
        /// A level task below level 30 is ignored, so tapping it starts no level.
        /// </summary>
        private const int MIN_LEVEL_NUM = 30;

        public DailyTasksVisitorMenuInput()
        {
            
        }

        public override void Visit(DailyTaskCollectCoins task)
        {
            if (task.IsCompleted())
                return;
            _currentOpenMenu("MapMenu");
        }

        public override void Visit(DailyTaskCompleteLevel task)
        {
            if (task.LevelNum < MIN_LEVEL_NUM)
                return;
            if (task.IsCompleted())
                return;
            _StartLevel(task.LevelNum);
        }

        public override void Visit(DailyTaskCompleteLevelUsingHandling task)
        {
            if (task.NumToComplete == 0)
                return;
            if (task.IsCompleted())
                return;
            // Only EasyLCD handling leads anywhere. Any other handling leaves the tap without
            // effect.
            if (task.Handling == LevelModelHandling.EasyLCD)
            {
                _currentOpenMenu("MapMenu");
            }
        }

        public override void Visit(DailyTaskCompleteNumLevels task)
        {
            if (task.IsCompleted())
                return;
            _currentOpenMenu("MapMenu");
        }

        public override void Visit(DailyTaskEarnMedal task)
        {
            // A first-place medal goes straight to the task's level unless the task is done. For
            // any other target, the map opens only when the target ranks above SILVER_MEDAL in
            // enum order, even if the task is completed.
            if (task.TargetMedalType == LevelScoreMedalType.FIRST_PLACE)
            {
                if (task.IsCompleted())
                    return;
                _StartLevel(task.LevelNum);
            }
            else
            {
                if (LevelScoreMedalType.SILVER_MEDAL < task.TargetMedalType)
                {
                    _currentOpenMenu("MapMenu");
                }
            }
        }

        public override void Visit(DailyTaskExchangeCoins task)
        {
            if (task.IsCompleted())
                return;
            _currentOpenMenu("MapMenu");
        }

        public override void Visit(DailyTaskLOTD task)
        {
            if (task.IsCompleted())
                return;
            _currentOpenMenu("MapMenu?LOTD");
        }

        /// <summary>
        /// Booster and parking tasks check no completion, so a finished task still opens its shop.
        /// </summary>
        public override void Visit(DailyTaskOpenBooster task)
        {
            _currentOpenMenu("Boosters");
        }

        public override void Visit(DailyTaskParkColor task)
        {
            _currentOpenMenu("Garage/BuyCars");
        }

        public override void Visit(DailyTaskParkPlaneTrailer task)
        {
            _currentOpenMenu("Garage/BuyCars");
        }

        public override void Visit(DailyTaskParkSubType task)
        {
            _currentOpenMenu("Garage/BuyCars");
        }

        public override void Visit(DailyTaskParkTrailers task)
        {
            _currentOpenMenu("Garage/BuyCars");
        }

        /// <summary>
        /// Passes the level number to the StartLevel subscribers.
        /// </summary>
        private  void _StartLevel(int levelNum)
        {
            if (_currentStartLevel != null)
            {
                _currentStartLevel(levelNum);
            }
        }
    }
}
