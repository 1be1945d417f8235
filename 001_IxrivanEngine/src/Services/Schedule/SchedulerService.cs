using System;
using System.Collections.Generic;
using Ixrivan.Engine.Services.Schedule.Entries;
using Microsoft.Xna.Framework;

namespace Ixrivan.Engine.Services.Schedule
{
    /// <summary>
    /// Fires scheduled entries at their time. Its clock is the game's total time, read on each
    /// Update; a delay counts from the last Update, a global time is a point on that clock.
    /// </summary>
    public class SchedulerService : GameComponent
    {
        private readonly List<ScheduleEntry> _entries = new List<ScheduleEntry>();
        private TimeSpan _currentTime;

        public SchedulerService(Game game)
            : base(game)
        {
        }

        /// <summary>
        /// Runs the action once, the given time from now.
        /// </summary>
        public ScheduleEntry Add(TimeSpan time, Action action)
        {
            return _Add(new TimedEntry(_currentTime, time, action));
        }

        public ScheduleEntry Add<T1>(TimeSpan time, Action<T1> action, T1 data1)
        {
            return _Add(new TimedEntry<T1>(_currentTime, time, action, data1));
        }

        public ScheduleEntry Add<T1, T2>(TimeSpan time, Action<T1, T2> action, T1 data1, T2 data2)
        {
            return _Add(new TimedEntry<T1, T2>(_currentTime, time, action, data1, data2));
        }

        /// <summary>
        /// Runs the action every loopTime, count times, or until it is unscheduled when count is 0.
        /// </summary>
        public ScheduleEntry AddLooped(TimeSpan loopTime, int count, Action action)
        {
            return _Add(new LoopedEntry(_currentTime, loopTime, count, action));
        }

        public ScheduleEntry AddLooped<T>(TimeSpan loopTime, int count, Action<T> action, T data)
        {
            return _Add(new LoopedEntry<T>(_currentTime, loopTime, count, action, data));
        }

        public ScheduleEntry AddLooped<T1, T2>(TimeSpan loopTime, int count, Action<T1, T2> action, T1 data1, T2 data2)
        {
            return _Add(new LoopedEntry<T1, T2>(_currentTime, loopTime, count, action, data1, data2));
        }

        /// <summary>
        /// Runs the action once, when the game's total time reaches globalTime.
        /// </summary>
        public ScheduleEntry AddAtGlobalTime(TimeSpan globalTime, Action action)
        {
            return _Add(new GlobalTimeEntry(_currentTime, globalTime, action));
        }

        public ScheduleEntry AddAtGlobalTime<T>(TimeSpan globalTime, Action<T> action, T data)
        {
            return _Add(new GlobalTimeEntry<T>(_currentTime, globalTime, action, data));
        }

        public ScheduleEntry AddAtGlobalTime<T1, T2>(TimeSpan globalTime, Action<T1, T2> action, T1 data1, T2 data2)
        {
            return _Add(new GlobalTimeEntry<T1, T2>(_currentTime, globalTime, action, data1, data2));
        }

        /// <summary>
        /// Fires the due entries in the order they were added and drops the finished ones. Entries
        /// added by a firing action wait for the next Update.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            _currentTime = gameTime.TotalGameTime;
            foreach (var entry in _entries.ToArray())
            {
                if (entry.Update(_currentTime))
                    _entries.Remove(entry);
            }
        }

        private ScheduleEntry _Add(ScheduleEntry entry)
        {
            _entries.Add(entry);
            return entry;
        }
    }
}
