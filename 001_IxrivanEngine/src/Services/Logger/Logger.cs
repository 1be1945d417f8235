namespace Ixrivan.Engine.Services.Logger
{
    /// <summary>
    /// Whether the application runs as a debug or a release build.
    /// </summary>
    public enum ApplicationMode
    {
        Debug,
        Release
    }

    /// <summary>
    /// Loggers named after a marker class.
    /// </summary>
    public static class Logger
    {
        public static ILogger AddLogger<T>()
        {
            return LoggerFactory.CreateLogger(typeof(T));
        }
    }
}
