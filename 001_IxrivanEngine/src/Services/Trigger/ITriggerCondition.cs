namespace Ixrivan.Engine.Services.Trigger
{
    public interface ITriggerCondition
    {
        /// <summary>
        /// Whether the condition holds now.
        /// </summary>
        bool IsTrue { get; }

        /// <summary>
        /// How costly the condition is to check; a trigger checks the least complex first.
        /// </summary>
        int Complexity { get; }
    }
}
