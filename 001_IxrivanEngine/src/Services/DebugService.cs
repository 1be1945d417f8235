namespace Ixrivan.Engine.Services
{
    /// <summary>
    /// Debug traces of the engine, written through the logger of this class.
    /// </summary>
    public class DebugService
    {
        private static readonly ILogger s_logger = LoggerFactory.CreateLogger(typeof(DebugService));

        public static void TraceInfo(string message)
        {
            s_logger.LogInfo(message);
        }
    }
}
