using System;

namespace Ixrivan.Engine.Services.Schedule.Entries
{
    /// <summary>
    /// Entry that runs its action once when it is terminated, at the given global time.
    /// </summary>
    internal class GlobalTimeEntry : ScheduleEntry
    {
        private Action _action;

        public GlobalTimeEntry(TimeSpan currentTime, TimeSpan globalTime, Action action)
        {
            _action = action;
            DueTime = globalTime;
        }

        /// <summary>
        /// A null action is a no-op.
        /// </summary>
        public override void Terminate() => _action?.Invoke();
    }

    /// <summary>
    /// Runs the action with one stored value when it is terminated, at the given global time.
    /// </summary>
    internal class GlobalTimeEntry<T> : ScheduleEntry
    {
        private Action<T> _action;
        private readonly T _data;

        public GlobalTimeEntry(TimeSpan currentTime, TimeSpan globalTime, Action<T> action, T data)
        {
            _action = action;
            DueTime = globalTime;
            _data = data;
        }

        public override void Terminate() => _action?.Invoke(_data);
    }

    /// <summary>
    /// Runs the action with two stored values when it is terminated, at the given global
    /// time.
    /// </summary>
    internal class GlobalTimeEntry<T1, T2> : ScheduleEntry
    {
        private Action<T1, T2> _action;
        private readonly T1 _data1;
        private readonly T2 _data2;

        public GlobalTimeEntry(TimeSpan currentTime, TimeSpan globalTime, Action<T1, T2> action, T1 data1, T2 data2)
        {
            _action = action;
            DueTime = globalTime;
            _data1 = data1;
            _data2 = data2;
        }

        public override void Terminate() => _action?.Invoke(_data1, _data2);
    }
}
