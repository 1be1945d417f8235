using System;

namespace Ixrivan.Engine.Services
{
    /// <summary>
    /// Creates the logger of a class, named after it.
    /// </summary>
    public static class LoggerFactory
    {
        public static ILogger CreateLogger(Type type)
        {
            return LoggingService.CreateTraceLogger(type);
        }
    }
}
