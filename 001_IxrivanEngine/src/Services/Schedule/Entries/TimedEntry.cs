/*
 * One-shot scheduler entries that run an action with no argument, one stored value or two, due a
 * given time after the current time. They set no loop time, so ScheduleEntry.Update marks them not
 * needed as they fire and reports them droppable.
 */
using System;

namespace Ixrivan.Engine.Services.Schedule.Entries
{
    /// <summary>
    /// One-shot delayed entry: due the given time after the current time; the action runs in Terminate.
    /// </summary>
    internal class TimedEntry : ScheduleEntry
    {
        private Action _action;

        public TimedEntry(TimeSpan currentTime, TimeSpan time, Action action)
        {
            _action = action;
            // Created at 10 s with a time of 3 s, the entry fires at the first update at or after
            // 13 s.
            DueTime = currentTime + time;
        }

        /// <summary>
        /// A null action is skipped, but the entry is still used up.
        /// </summary>
        public override void Terminate() => _action?.Invoke();
    }

    internal class TimedEntry<T1> : ScheduleEntry
    {
        private Action<T1> _action;
        private readonly T1 _data1;

        public TimedEntry(TimeSpan currentTime, TimeSpan time, Action<T1> action, T1 data1)
        {
            _action = action;
            DueTime = currentTime + time;
            _data1 = data1;
        }

        public override void Terminate() => _action?.Invoke(_data1);
    }

    internal class TimedEntry<T1, T2> : ScheduleEntry
    {
        private Action<T1, T2> _action;
        private readonly T1 _data1;
        private readonly T2 _data2;

        public TimedEntry(TimeSpan currentTime, TimeSpan time, Action<T1, T2> action, T1 data1, T2 data2)
        {
            _action = action;
            DueTime = currentTime + time;
            _data1 = data1;
            _data2 = data2;
        }

        public override void Terminate() => _action?.Invoke(_data1, _data2);
    }
}
