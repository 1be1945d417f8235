namespace Ixrivan.Engine.Services
{
    /// <summary>
    /// Base class for loggers. Every instance starts disabled until it is enabled.
    /// </summary>
    public abstract class ILogger
    {
        public abstract void Log(string message);
        public abstract void Log(object value);
        public abstract void LogIf(bool condition, string message);

        protected ILogger() { IsEnabled = false; }

        public bool IsEnabled { set; get; }

        public string Name { protected set; get; }
    }
}
