/*
 * Keeps a static registry of loggers keyed by their type, which are switched on and off together;
 * the static constructor registers the single file logger and exposes it as File. StartLogging and
 * StopLogging set IsEnabled on every registered logger, and Dispose disables them and closes the
 * file. CreateTraceLogger builds the per-class trace logger for any type by closing the generic
 * LoggerTrace over it at run time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Ixrivan.Engine.Tools;

namespace Ixrivan.Engine.Services
{
    public class LoggingService
    {    
        static LoggingService()
        {
            // The static constructor runs before any static member is first used, so File and its
            // registry entry exist before any caller can reach them.
            _loggers = new Dictionary<Type, ILogger>();
            File = new LoggerFile();
            _loggers.Add(typeof(LoggerFile), File);
        }

        public LoggingService()
        {
        }

        /// <summary>
        /// Builds a new list on each read; adding to it or removing from it leaves the registry
        /// unchanged.
        /// </summary>
        public static List<ILogger> Loggers { get { return _loggers.Values.ToList(); } }

        private static Dictionary<Type, ILogger> _loggers;

        private static bool _isEnabled;
        public static bool IsEnabled
        {
            set
            {
                // Write-only: the value goes straight to every registered logger through
                // SetLoggersEnabled.
                SetLoggersEnabled(value);
            }
        }

        private static ILogger _loggerFile;
        public static ILogger File { private set { _loggerFile = value; } get { return _loggerFile; } }

        public static void StartLogging()
        {
            StopLogging();
            LoggingService.SetLoggersEnabled(true);
        }

        public static void StopLogging()
        {
            LoggingService.SetLoggersEnabled(false);
        }

        public static void SetLoggersEnabled(bool enabled)
        {
            _isEnabled = enabled;
            foreach(var log in _loggers.Values)
            {
                log.IsEnabled = enabled;
            }
        }

        public static void Dispose()
        {
            // Logging is stopped before the writer is closed, so a message logged afterwards is
            // dropped by the disabled file logger instead of reopening the file.
            StopLogging();
            ((IDisposable)File).Dispose();
        }

        /// <summary>
        /// Logger of one class. It is not registered, so it stays enabled and writes to the
        /// debug output and, while that is enabled, to the file logger.
        /// </summary>
        private class LoggerTrace<T> : ILogger
        {
            private string shortName;
            private string fullName;

            public LoggerTrace() : base()
            {
                shortName = typeof(T).Name;
                fullName = typeof(T).FullName;
                Name = shortName;
                IsEnabled = true;
            }

            public override void Log(string message)
            {
                if (!IsEnabled)
                    return;
                System.Diagnostics.Debug.WriteLine(shortName + ": " + message);
                // Goes through the file logger's own Log, which adds its Name in front and writes
                // only while that logger is enabled.
                File.Log(shortName + ": " + message);
            }

            public override void Log(object value)
            {
                // A null value is logged as the text null rather than throwing.
                Log(value == null ? "null" : value.ToString());
            }

            public override void LogIf(bool condition, string message)
            {
                if (condition)
                    Log(message);
            }
        }

        internal static ILogger CreateTraceLogger(Type type)
        {
            // Activator builds LoggerTrace closed over the given type, so the new logger's Name is
            // that type's short name.
            return (ILogger)Activator.CreateInstance(typeof(LoggerTrace<>).MakeGenericType(type));
        }

        /// <summary>
        /// Logs to trace.log in the user's personal folder; the file is opened for appending at
        /// the first message written while the logger is enabled.
        /// </summary>
        private class LoggerFile : ILogger, IDisposable
        {
            const string FILENAME = "trace.log";
            StreamWriter _fileWriter;

            public LoggerFile() : base()
            {
            }

            public override void Log(string message)
            {
                if (!IsEnabled)
                    return;
                _Open();
                // The writer has AutoFlush on, so each line reaches the file as it is written.
                _fileWriter?.WriteLine($"{Name}: {message}");
            }

            public override void Log(object value)
            {
                if (!IsEnabled)
                    return;
                _Open();
                _fileWriter?.WriteLine($"{Name}: {value.ToString()}");
            }

            public override void LogIf(bool condition, string message)
            {
                if (!IsEnabled)
                    return;
                if (!condition)
                    return;
                Log(message);
            }

            private void _Open()
            {
                // The writer is reused until Dispose sets it back to null; after that, the next
                // enabled message opens the file again for appending.
                if (_fileWriter == null)
                    _fileWriter = new StreamWriter(Path.Combine(FileStorage.PersonalUserCatalogPath, FILENAME), true) { AutoFlush = true };
            }

            public void Dispose()
            {
                _fileWriter?.Flush();
                _fileWriter?.Dispose();
                _fileWriter = null;
            }
        }
    }
}
