// Stand-in for the maker's internal logging and diagnostics library
// (Zentevik.GALNENIA.SpeechExec.Internal and its Logging, ExceptionManagement and SELogging
// namespaces), which can't be had. The logger writes its lines to the console.
using System;

namespace Zentevik.GALNENIA.SpeechExec.Internal
{
    public static class OSFriendlyNameHelper
    {
        public static string FriendlyName
        {
            get { return Environment.OSVersion.VersionString; }
        }
    }

    /// <summary>
    /// A server process has no display to scale; the factor is always 1.
    /// </summary>
    public static class DpiHelper
    {
        public static double GetScaleFactor(bool forceRefresh)
        {
            return 1.0;
        }
    }
}

namespace Zentevik.GALNENIA.SpeechExec.Internal.Logging
{
    public interface ILog
    {
        bool IsDebugEnabled { get; }
        bool IsInfoEnabled { get; }
        bool IsWarnEnabled { get; }
        bool IsErrorEnabled { get; }
        bool IsUsageLogEnabled { get; }
        void Debug(string message);
        void Info(string message);
        void Warn(string message);
        void Error(string message);
        void Fatal(string message);
        void UsageLog(string message);
    }

    /// <summary>
    /// Console logger: Info and above are written; Debug and usage lines are off.
    /// </summary>
    public class Logger : ILog
    {
        private readonly string _Name;

        private Logger(string name)
        {
            _Name = name;
        }

        public static ILog GetLogger(string name)
        {
            return new Logger(name);
        }

        public static void LogError(string message)
        {
            Console.WriteLine("ERROR " + message);
        }

        public static void LogError(Exception exception)
        {
            Console.WriteLine("ERROR " + exception);
        }

        public bool IsDebugEnabled { get { return false; } }
        public bool IsInfoEnabled { get { return true; } }
        public bool IsWarnEnabled { get { return true; } }
        public bool IsErrorEnabled { get { return true; } }
        public bool IsUsageLogEnabled { get { return false; } }

        public void Debug(string message) { Write("DEBUG", message); }
        public void Info(string message) { Write("INFO", message); }
        public void Warn(string message) { Write("WARN", message); }
        public void Error(string message) { Write("ERROR", message); }
        public void Fatal(string message) { Write("FATAL", message); }
        public void UsageLog(string message) { Write("USAGE", message); }

        private void Write(string level, string message)
        {
            Console.WriteLine("{0:u} {1} [{2}] {3}", DateTime.UtcNow, level, _Name, message);
        }
    }
}

namespace Zentevik.GALNENIA.SpeechExec.Internal.ExceptionManagement
{
    public static class ExceptionManager
    {
        public static string ExceptionString(Exception exception)
        {
            return exception == null ? "" : exception.ToString();
        }

        public static void Publish(Exception exception)
        {
            Logging.Logger.LogError(exception);
        }
    }
}

namespace Zentevik.GALNENIA.SpeechExec.Internal.SELogging
{
    public static class StartupTimeLogFlag
    {
        public static bool AssemblyInfoHasBeenLogged { get; set; }
    }
}
