namespace Ixrivan.Engine.Services.Trigger
{
    /// <summary>
    /// Condition with a fixed value that the caller sets directly.
    /// </summary>
    public class FlagTriggerCondition : ITriggerCondition
    {
        public FlagTriggerCondition() { }
        public FlagTriggerCondition(bool isTrue)
        {
            IsTrue = isTrue;
        }
        /// <summary>
        /// Private, so the only way to set Complexity is inside this class.
        /// </summary>
        private FlagTriggerCondition(bool isTrue, int complexity)
        {
            IsTrue = isTrue;
            Complexity = complexity;
        }
        /// <summary>
        /// Evaluate the cindition
        /// returns true, if the conndition is true
        /// returns false, if the conndition is false
        /// </summary>
        public bool IsTrue { set; get; }

        public int Complexity { private set; get; }
    }
}
