/*
 * Scheduler entries that run an action repeatedly, with no argument, one stored value or two. Each
 * entry is first due one loop time after creation, and ScheduleEntry.Update moves the due time on
 * by the loop time before each firing. A count of zero repeats without end. Otherwise the entry
 * marks itself not needed after that many calls, and Update then reports it can be dropped.
 */
using System;

namespace Ixrivan.Engine.Services.Schedule.Entries
{
    internal class LoopedEntry : ScheduleEntry
    {
        private readonly int _count;
        private Action _action;
        private int _callCount;

        public LoopedEntry(TimeSpan currentTime, TimeSpan loopTime, int count, Action action)
        {
            _count = count;
            _action = action;
            _callCount = 0;
            // Created at 10 s with a loop time of 2 s, the entry fires at 12, 14, 16 and so on,
            // not immediately.
            DueTime = currentTime + loopTime;
            LoopTime = loopTime;
        }

        public override void Terminate()
        {
            // The action runs before the count, so the last permitted call still happens.
            _action?.Invoke();

            // The entry is not needed any more once the count is reached.
            var notInfinite = _count != 0;
            if (notInfinite)
            {
                _callCount++;
                // With count 3, the third call sets NotNeeded and that same Update returns true; a
                // negative count stops after the first call.
                if (_callCount >= _count)
                    NotNeeded = true;
            }
        }
    }

    /// <summary>
    /// Same as LoopedEntry, passing the value captured at creation to every call.
    /// </summary>
    internal class LoopedEntry<T> : ScheduleEntry
    {
        private readonly int _count;
        private Action<T> _action;
        private readonly T _data;
        private int _callCount;

        public LoopedEntry(TimeSpan currentTime, TimeSpan loopTime, int count, Action<T> action, T data)
        {
            _count = count;
            _action = action;
            _data = data;
            _callCount = 0;
            DueTime = currentTime + loopTime;
            LoopTime = loopTime;
        }

        public override void Terminate()
        {
            _action?.Invoke(_data);

            var notInfinite = _count != 0;
            if (notInfinite)
            {
                _callCount++;
                if (_callCount >= _count)
                    NotNeeded = true;
            }
        }
    }

    /// <summary>
    /// Same as LoopedEntry, passing both values captured at creation to every call.
    /// </summary>
    internal class LoopedEntry<T1, T2> : ScheduleEntry
    {
        private readonly int _count;
        private Action<T1, T2> _action;
        private readonly T1 _data1;
        private readonly T2 _data2;
        private int _callCount;

        public LoopedEntry(TimeSpan currentTime, TimeSpan loopTime, int count, Action<T1, T2> action, T1 data1, T2 data2)
        {
            _count = count;
            _action = action;
            _data1 = data1;
            _data2 = data2;
            _callCount = 0;
            DueTime = currentTime + loopTime;
            LoopTime = loopTime;
        }

        public override void Terminate()
        {
            _action?.Invoke(_data1, _data2);

            var notInfinite = _count != 0;
            if (notInfinite)
            {
                _callCount++;
                if (_callCount >= _count)
                    NotNeeded = true;
            }
        }
    }
}
