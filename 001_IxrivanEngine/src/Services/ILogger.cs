/*
 * Base for loggers. Subclasses supply the three Log methods, and the helpers here route to them.
 * Warnings are prefixed with WARNING and errors with ERROR, and format strings go through
 * string.Format only when arguments are given. A logger starts disabled, and each subclass decides
 * what IsEnabled suppresses.
 */
namespace Ixrivan.Engine.Services
{
    public abstract class ILogger
    {
        public abstract void Log(string message);
        public abstract void Log(object value);
        public abstract void LogIf(bool condition, string message);

        protected ILogger() { IsEnabled = false; }

        public bool IsEnabled { set; get; }

        public string Name { protected set; get; }

        public void LogInfo(object value) { Log(value); }
        public void LogEvent(object value) { Log(value); }
        public void LogWarning(object value) { Log("WARNING " + value); }
        public void LogError(object value) { Log("ERROR " + value); }
        public void Info(string format, params object[] args) { Log(_Format(format, args)); }
        public void Debug(string format, params object[] args) { Log(_Format(format, args)); }
        public void Error(string format, params object[] args) { LogError(_Format(format, args)); }

        /// <summary>
        /// Logs the formatted message as an error when the condition does not hold.
        /// </summary>
        public void AssertIfNot(bool condition, string format, params object[] args)
        {
            if (!condition)
                Error("ASSERT " + format, args);
        }

        static string _Format(string format, object[] args)
        {
            // With no arguments the format is returned as is, so a plain message containing braces
            // doesn't reach string.Format, which could throw on them.
            return args == null || args.Length == 0 ? format : string.Format(format, args);
        }
    }
}
