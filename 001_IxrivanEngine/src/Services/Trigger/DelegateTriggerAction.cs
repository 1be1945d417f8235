using System;

namespace Ixrivan.Engine.Services.Trigger
{
    /// <summary>
    /// Action created by a static Action
    /// </summary>
    public class DelegateTriggerAction : ITriggerAction
    {
        readonly Action _action;

        /// <summary>
        /// A null action makes Do throw.
        /// </summary>
        public DelegateTriggerAction(Action action)
        {
            _action = action;
        }

        /// <summary>
        /// Call the action
        /// </summary>
        public void Do()
        {
            // No null check, unlike the schedule entries.
            _action();
        }
    }

    /// <summary>
    /// Action created by 1 datum and callback
    /// </summary>
    public class DelegateTriggerAction<T1> : ITriggerAction
    {
        readonly Action<T1> _action;
        readonly private T1 _data1;
        public DelegateTriggerAction(Action<T1> action, T1 data1)
        {
            _action = action;
            _data1 = data1;
        }

        /// <summary>
        /// Exposes the callback and its datum, so the pair can be compared or inspected.
        /// </summary>
        public Action<T1> Action { get { return _action; } }
        public T1 Data1 { get { return _data1; } }

        /// <summary>
        /// Call the action with data
        /// </summary>
        public void Do()
        {
            _action(_data1);
        }
    }

    /// <summary>
    /// Action created by 2 data and callback
    /// </summary>
    public class DelegateTriggerAction<T1, T2> : ITriggerAction
    {
        readonly Action<T1, T2> _action;
        readonly private T1 _data1;
        readonly private T2 _data2;
        public DelegateTriggerAction(Action<T1, T2> action, T1 data1, T2 data2)
        {
            _action = action;
            _data1 = data1;
            _data2 = data2;
        }

        /// <summary>
        /// Call the action with data
        /// </summary>
        public void Do()
        {
            _action(_data1, _data2);
        }
    }
}
