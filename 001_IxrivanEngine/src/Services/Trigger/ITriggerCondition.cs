namespace Ixrivan.Engine.Services.Trigger
{
    public interface ITriggerCondition
    {
        /// <summary>
        /// Complexity presumably orders how costly evaluation is.
        /// </summary>
        bool IsTrue { get; }

        int Complexity { get; }
    }
}
