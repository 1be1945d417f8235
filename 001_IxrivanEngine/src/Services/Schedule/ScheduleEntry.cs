namespace Ixrivan.Engine.Services.Schedule
{
    /// <summary>
    /// Base class for schedule entries. Terminate is called to fire the entry.
    /// </summary>
    public abstract class ScheduleEntry
    {
        /// <summary>
        /// Never set here, so it stays false.
        /// </summary>
        protected bool ShouldTerminate { private set; get; }

        public virtual void Terminate() { }
    }
}
