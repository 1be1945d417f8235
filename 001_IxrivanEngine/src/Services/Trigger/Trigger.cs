using System;
using System.Collections.Generic;

namespace Ixrivan.Engine.Services.Trigger
{
    /// <summary>
    /// Named list of conditions and actions.
    /// </summary>
    public class Trigger
    {
        /// <summary>
        /// oneShot is not stored. Type defaults to ONESHOT.
        /// </summary>
        public Trigger(string name, bool oneShot)
        {
            Name = name;
        }

        private readonly List<ITriggerAction> _actions = new List<ITriggerAction>();
        private readonly List<ITriggerCondition> _conditions = new List<ITriggerCondition>();

        //number of time the triggered has fired since the last check
        //in case of non-oneshot triggers should be typically zero or one (but not if rendering/simulation/other lags are present) - for one-shot triggers it cumulates down to zero (possibly over several frames)
        private int _activateCount = 0;
        private bool _active = true;
        private TriggerType _type = TriggerType.ONESHOT;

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
