using System;
using System.Collections.Generic;
using System.Linq;

namespace Ixrivan.Engine.Services.Trigger
{
    /// <summary>
    /// Named list of conditions and actions.
    /// </summary>
    public class Trigger
    {
        /// <summary>
        /// A one-shot trigger fires once, until it is reset; any other fires whenever its
        /// conditions hold.
        /// </summary>
        public Trigger(string name, bool oneShot)
        {
            Name = name;
            Type = oneShot ? TriggerType.OneTime : TriggerType.Continuous;
        }

        private readonly List<ITriggerAction> _actions = new List<ITriggerAction>();
        private readonly List<ITriggerCondition> _conditions = new List<ITriggerCondition>();

        //number of time the triggered has fired since the last check
        //in case of non-oneshot triggers should be typically zero or one (but not if rendering/simulation/other lags are present) - for one-shot triggers it cumulates down to zero (possibly over several frames)
        private int _activateCount = 0;
        private bool _active = true;
        private TriggerType _type = TriggerType.OneTime;

        public string Name { private set; get; }
        public TriggerType Type { set { _type = value; } }

        public IEnumerable<ITriggerCondition> Conditions { get { return _conditions; } }
        public IEnumerable<ITriggerAction> Actions { get { return _actions; } }

        public void Add(ITriggerCondition condition)
        {
            _conditions.Add(condition);
        }

        public void Add(ITriggerAction action)
        {
            _actions.Add(action);
        }

        public void RemoveAction(ITriggerAction action)
        {
            _actions.Remove(action);
        }

        #region Evaluation

        /// <summary>
        /// Checks the conditions, the least complex first; when all of them hold, one firing is
        /// counted. A one-shot trigger is then disarmed until Reset.
        /// </summary>
        internal void Evaluate()
        {
            if (!_active)
                return;
            foreach (var condition in _conditions.OrderBy(c => c.Complexity))
            {
                if (!condition.IsTrue)
                    return;
            }
            _activateCount++;
            if (_type == TriggerType.OneTime)
                _active = false;
        }

        /// <summary>
        /// Runs the actions once for each firing counted since the last call.
        /// </summary>
        internal void Fire()
        {
            while (_activateCount > 0)
            {
                _activateCount--;
                foreach (var action in _actions.ToArray())
                    action.Do();
            }
        }

        /// <summary>
        /// Clears the fire count and re-arms the trigger.
        /// </summary>
        public void Reset()
        {
            _activateCount = 0;
            _active = true;
        }
        #endregion
    }
}
