using System;
using System.Threading.Tasks;
using Ixrivan.Engine.Services;

namespace ParkingMania.Utils
{
    /// <summary>
    /// Helpers for the tasks that synchronous code starts.
    /// </summary>
    public static class AsyncEx
    {
        private static readonly ILogger _logger = LoggerFactory.CreateLogger(typeof(AsyncEx));

        /// <summary>
        /// Waits until the task ends; the exception it ends with is logged, not thrown.
        /// </summary>
        public static void WaitNoThrow(Task task)
        {
            try
            {
                task.Wait();
            }
            catch (AggregateException e)
            {
                _logger.LogError(e.InnerException);
            }
        }
    }
}
