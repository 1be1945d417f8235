using System;

namespace Ixrivan.Engine.Services.Trigger
{
    /// <summary>
    /// Condition evaluated by a delegate each time IsTrue is read.
    /// </summary>
    public class DelegateTriggerCondition : ITriggerCondition
    {
        private readonly Func<bool> _function;

        public DelegateTriggerCondition(Func<bool> function)
        {
            _function = function;
        }

        public DelegateTriggerCondition(Func<bool> function, int complexity)
        {
            _function = function;
            // Complexity defaults to 0 when it is not passed.
            Complexity = complexity;
        }
        /// <summary>
        /// Evaluate the cindition
        /// returns true, if the conndition is true
        /// returns false, if the conndition is false
        /// </summary>
        public bool IsTrue
        {
            // Not cached, so the delegate runs on every read.
            get { return _function(); }
        }

        public int Complexity { private set; get; }
    }

    public class DelegateTriggerCondition<T1> : ITriggerCondition
    {
        private readonly Func<T1, bool> _function;
        private readonly T1 _data1;

        public DelegateTriggerCondition(Func<T1, bool> function, int complexity, T1 data1)
        {
            _function = function;
            _data1 = data1;
            Complexity = complexity;
        }

        public DelegateTriggerCondition(Func<T1, bool> function, T1 data1)
        {
            _function = function;
            _data1 = data1;
        }
        /// <summary>
        /// Evaluate the cindition
        /// returns true, if the conndition is true
        /// returns false, if the conndition is false
        /// </summary>
        public bool IsTrue
        {
            get { return _function(_data1); }
        }

        public int Complexity { private set; get; }
    }

    public class DelegateTriggerCondition<T1, T2> : ITriggerCondition
    {
        private readonly Func<T1, T2, bool> _function;
        private readonly T1 _data1;
        private readonly T2 _data2;

        public DelegateTriggerCondition(Func<T1, T2, bool> function, int complexity, T1 data1, T2 data2)
        {
            _function = function;
            _data1 = data1;
            _data2 = data2;
            Complexity = complexity;
        }

        public DelegateTriggerCondition(Func<T1, T2, bool> function, T1 data1, T2 data2)
        {
            _function = function;
            _data1 = data1;
            _data2 = data2;
        }

        /// <summary>
        /// Evaluate the cindition
        /// returns true, if the conndition is true
        /// returns false, if the conndition is false
        /// </summary>
        public bool IsTrue
        {
            get { return _function(_data1, _data2); }
        }

        /// <summary>
        /// Public setter, unlike the other two variants.
        /// </summary>
        public int Complexity { set; get; }
    }
}
