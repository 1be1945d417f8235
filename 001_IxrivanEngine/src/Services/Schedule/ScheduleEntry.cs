using System;

namespace Ixrivan.Engine.Services.Schedule
{
    /// <summary>
    /// Base class for schedule entries. Terminate is called to fire the entry.
    /// </summary>
    public abstract class ScheduleEntry
    {
        /// <summary>
        /// True while the entry is due; set by Update just before it fires the entry.
        /// </summary>
        protected bool ShouldTerminate { private set; get; }

        public virtual void Terminate() { }

        /// <summary>
        /// Scheduler time at which the entry fires next.
        /// </summary>
        protected TimeSpan DueTime { set; get; }

        /// <summary>
        /// Time between two firings of a looped entry (zero: at every update); none for an entry
        /// that fires once.
        /// </summary>
        protected TimeSpan? LoopTime { set; get; }

        /// <summary>
        /// An entry that is not needed any more is dropped by the scheduler without firing.
        /// </summary>
        public bool NotNeeded { set; get; }

        public void Unschedule()
        {
            NotNeeded = true;
        }

        /// <summary>
        /// Fires the entry when its due time has come; returns true once the scheduler can drop it.
        /// </summary>
        internal bool Update(TimeSpan currentTime)
        {
            ShouldTerminate = !NotNeeded && currentTime >= DueTime;
            if (ShouldTerminate)
            {
                if (LoopTime.HasValue)
                    DueTime += LoopTime.Value;
                else
                    NotNeeded = true;
                Terminate();
            }
            return NotNeeded;
        }
    }
}
