/*
 * Keeps one running stopwatch per section name in a static dictionary. Leave logs the elapsed time
 * and drops the entry.
 */
using System.Collections.Generic;
using System.Diagnostics;
using Ixrivan.Engine.Services;

namespace ParkingManiaLib.Services.Store
{
    /// <summary>
    /// Times named sections of code: Leave logs how long the section entered last took.
    /// </summary>
    public static class Profiler
    {
        static readonly Dictionary<string, Stopwatch> _sections = new Dictionary<string, Stopwatch>();
        static readonly ILogger _logger = LoggerFactory.CreateLogger(typeof(Profiler));

        public static void Enter(string section)
        {
            // Entering a name that is already running replaces its stopwatch, so the earlier start
            // is lost.
            _sections[section] = Stopwatch.StartNew();
        }

        public static void Leave(string section)
        {
            Stopwatch watch;
            // Leave without a matching Enter, or a second Leave, logs nothing.
            if (!_sections.TryGetValue(section, out watch))
                return;
            _sections.Remove(section);
            // 12.3456 ms is logged as "12.346 ms".
            _logger.LogInfo(section + ": " + watch.Elapsed.TotalMilliseconds.ToString("0.###") + " ms");
        }
    }
}
