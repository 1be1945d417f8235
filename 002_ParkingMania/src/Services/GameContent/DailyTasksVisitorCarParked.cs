/*
 * Turns a parked car into daily-task progress. The caller passes the parked car's data to Setup
 * and then hands the visitor to the tasks. Each Visit whose check matches calls UpdateProgress
 * with the car's level and 1, then raises TaskProgressed. The progress base class defined here
 * adds that event to the plain visitor, so only visitors built on it notify listeners.
 */
using System;
using ParkingMania.Services.Data;

namespace ParkingMania.Services.GameContent
{
    /// <summary>
    /// Base for the visitors that must tell listeners about progress. The handler field starts as
    /// an empty delegate, so raising the event with no subscriber does nothing.
    /// </summary>
    public abstract class IDailyTaskVisitorProgress : IDailyTaskVisitor
    {
        private Action<DailyTask> _currentTaskProgressedHandler = delegate { };
        public event Action<DailyTask> TaskProgressed
        {
            add
            {
                _currentTaskProgressedHandler += value;
            }
            remove
            {
                _currentTaskProgressedHandler -= value;
            }
        }

        protected void RaiseTaskProgressed(DailyTask task)
        {
            if (_currentTaskProgressedHandler != null)
                _currentTaskProgressedHandler(task);
        }
    }

    public class DailyTasksVisitorCarParked : IDailyTaskVisitorProgress
    {
        /// <summary>
        /// Null until Setup runs. Every Visit here reads it, so visiting before Setup throws
        /// NullReferenceException.
        /// </summary>
        CarData _carData;

        public DailyTasksVisitorCarParked()
        {
            
        }

        public void Setup(CarData carData)
        {
            _carData = carData;
        }

        public override void Visit(DailyTaskParkColor task)
        {
            if (_carData.CarColor != task.Color)
                return;
            task.UpdateProgress(_carData.LevelNum, 1);
            RaiseTaskProgressed(task);
        }

        public override void Visit(DailyTaskParkPlaneTrailer task)
        {
            if (_carData.TrailerType != task.Trailer)
                return;
            task.UpdateProgress(_carData.LevelNum, 1);
            RaiseTaskProgressed(task);
        }

        public override void Visit(DailyTaskParkSubType task)
        {
            if (_carData.SubType != task.SubType)
                return;
            task.UpdateProgress(_carData.LevelNum, 1);
            RaiseTaskProgressed(task);
        }

        public override void Visit(DailyTaskParkTrailers task)
        {
            if (_carData.TrailerType == 0)  // no trailer
                return;
            task.UpdateProgress(_carData.LevelNum, 1);
            RaiseTaskProgressed(task);
        }
    }
}
