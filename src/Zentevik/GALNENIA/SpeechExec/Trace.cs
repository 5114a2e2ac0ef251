/*
 * Static logging facade over a module logger named after this assembly. The static constructor
 * gets the logger and builds a one-time startup banner with the entry assembly, version, OS,
 * machine, user and DPI scale. Most logging methods check that the logger exists and that their
 * level is enabled, write the banner through innerLogStartupInfo, then write their own message.
 * The error methods fall back to the global Logger when error logging is off or there is no module
 * logger.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Zentevik.GALNENIA.SpeechExec.Internal;
using Zentevik.GALNENIA.SpeechExec.Internal.ExceptionManagement;
using Zentevik.GALNENIA.SpeechExec.Internal.Logging;
using Zentevik.GALNENIA.SpeechExec.Internal.SELogging;

namespace Zentevik.GALNENIA.SpeechExec
{
    [ExcludeFromCodeCoverage]
    internal class Trace
    {
        /// <summary>
        /// It is checked for null before each use, and the error methods fall back to
        /// Logger.LogError instead of writing through it.
        /// </summary>
        private static ILog ModuleLogger = null;

        /// <summary>
        /// It stays empty if building the banner fails, and an empty Fatal entry is then still
        /// written once.
        /// </summary>
        private static string m_sStartupInfo = "";

        /// <summary>
        /// Logger creation sits outside the try, so only errors raised while building the banner
        /// are swallowed.
        /// </summary>
        static Trace()
        {
            ModuleLogger = Logger.GetLogger(typeof (Trace).Assembly.GetName().Name);

            try
            {
                var assembly = Assembly.GetEntryAssembly();
                // GetEntryAssembly can return null, for example in some hosted processes, and the
                // executing assembly is used then.
                assembly = assembly ?? Assembly.GetExecutingAssembly();
                if (assembly != null)
                {
                    var assemblyName = assembly.GetName();
                    // The "File version" line holds AssemblyName.Version. The DPI factor is
                    // truncated by the int cast, so a factor of 1.25 shows as 125% and 1.255 also
                    // shows as 125%.
                    m_sStartupInfo = Environment.NewLine + "*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-" + Environment.NewLine +
                                     "Entry assembly: " + assemblyName.Name + Environment.NewLine +
                                     "File version  : " + assemblyName.Version.ToString() +
                                     string.Format("{0}OS            : {1}, {2}",
                                                   Environment.NewLine,
                                                   Environment.OSVersion,
                                                   OSFriendlyNameHelper.FriendlyName) +
                                     GetSensitiveInformation() +

                                     string.Format("{0}DPI scaling   : {1}%", Environment.NewLine,
                                                   (int) (DpiHelper.GetScaleFactor(false) * 100)) +

                                     Environment.NewLine + "*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-\n";
                }
            }
            catch
            {
                //This should never happen but just in case don't stop the caller...
            }
        }

        private static string GetSensitiveInformation()
        {
            return Environment.NewLine + "Workstation   : " + Environment.MachineName + Environment.NewLine +
                   "User name     : " + Environment.UserDomainName + "\\" + Environment.UserName;
        }

        internal static void Log(string message)
        {
            if (ModuleLogger != null && ModuleLogger.IsInfoEnabled)
            {
                innerLogStartupInfo();
                innerLogInfo(message);
            }
        }

        /// <summary>
        /// CallerMemberName fills in functionName with the calling member, so a call from Save logs
        /// "Save - message".
        /// </summary>
        internal static void LogC(string message, [CallerMemberName] string functionName = "")
        {
            if (ModuleLogger != null && ModuleLogger.IsInfoEnabled)
            {
                innerLogStartupInfo();
                innerLogInfo(functionName + " - " + message);
            }
        }

        /// <summary>
        /// Entry and exit markers, "Name - BEGIN" here and "Name - END" in LogCEnd, are both
        /// written at Info level, not Debug.
        /// </summary>
        internal static void LogCBegin([CallerMemberName] string functionName = "")
        {
            if (ModuleLogger != null && ModuleLogger.IsInfoEnabled)
            {
                innerLogStartupInfo();
                innerLogInfo(functionName + " - BEGIN");
            }
        }

        internal static void LogCEnd([CallerMemberName] string functionName = "")
        {
            if (ModuleLogger != null && ModuleLogger.IsInfoEnabled)
            {
                innerLogStartupInfo();
                innerLogInfo(functionName + " - END");
            }
        }

        /// <summary>
        /// Returns its argument unchanged so it can wrap a return expression. For example, return
        /// Trace.LogCWithReturnValuePrefix(count) logs "Method return value: 5" when count is 5.
        /// </summary>
        internal static T LogCWithReturnValuePrefix<T>(T message, [CallerMemberName] string functionName = "")
        {
            if (ModuleLogger != null && ModuleLogger.IsInfoEnabled)
            {
                innerLogStartupInfo();
                innerLogInfo(string.Format("{0} return value: {1}", functionName, message));
            }
            return message;
        }

        /// <summary>
        /// This Debug-level counterpart returns nothing, so it cannot wrap a return expression.
        /// </summary>
        internal static void LogDebugCWithReturnValuePrefix<T>(T message, [CallerMemberName] string functionName = "")
        {
            if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
            {
                innerLogStartupInfo();
                innerLogDebug(string.Format("{0} return value: {1}", functionName, message));
            }
        }

        /// <summary>
        /// The shared flag is set before the banner is written, so a write that throws is not tried
        /// again.
        /// </summary>
        private static void innerLogStartupInfo()
        {
            // Log any startup info
            if (StartupTimeLogFlag.AssemblyInfoHasBeenLogged)
            {
                return;
            }
            StartupTimeLogFlag.AssemblyInfoHasBeenLogged = true;
            if (ModuleLogger != null)
            {
                // During start-up, this should always be used, regardless of the Info/Debug logging level.
                ModuleLogger.Fatal(m_sStartupInfo);
            }
        }

        /// <summary>
        /// It makes no level check, because its callers check the Info level first.
        /// </summary>
        private static void innerLogInfo(string message)
        {
            if (ModuleLogger != null)
            {
                ModuleLogger.Info(message);
            }
        }

        private static void innerLogDebug(string message)
        {
            if (ModuleLogger != null)
            {
                ModuleLogger.Debug(message);
            }
        }

        /// <summary>
        /// Gated by the logger's own usage-log switch instead of the Info level.
        /// </summary>
        internal static void LogUsage(string message)
        {
            if (ModuleLogger != null && ModuleLogger.IsUsageLogEnabled)
            {
                innerLogStartupInfo();
                ModuleLogger.UsageLog(message);
            }
        }

        /// <summary>
        /// True only when a logger exists and Info is enabled, which lets callers skip building
        /// messages that would be dropped.
        /// </summary>
        internal static bool IsLogEnabled()
        {
            if ((ModuleLogger == null) || (ModuleLogger.IsInfoEnabled == false))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Unlike most methods here, it writes no startup banner and has no fallback when warnings
        /// are off.
        /// </summary>
        internal static void LogWarning(string message)
        {
            if (ModuleLogger != null && ModuleLogger.IsWarnEnabled)
            {
                ModuleLogger.Warn(message);
            }
        }

        /// <summary>
        /// Uses a placeholder when the exception or its message is null, and passes the exception
        /// on for its full detail.
        /// </summary>
        internal static void LogErrorC(Exception exception, [CallerMemberName] string functionName = "")
        {
            LogErrorC(exception?.Message ?? "<no error message provided>", exception, functionName);
        }

        /// <summary>
        /// When error logging is off or there is no logger, only the bare message goes to
        /// Logger.LogError, without the caller name or the exception detail.
        /// </summary>
        internal static void LogErrorC(string message, Exception exception = null, [CallerMemberName] string functionName = "")
        {
            if (ModuleLogger != null && ModuleLogger.IsErrorEnabled)
            {
                innerLogStartupInfo();
                ModuleLogger.Error(functionName + " - " + message);
                if (exception != null)
                {
                    ModuleLogger.Error(ExceptionManager.ExceptionString(exception));
                }
            }
            else
            {
                Logger.LogError(message);
            }
        }

        /// <summary>
        /// Same as LogErrorC but without the caller-name prefix.
        /// </summary>
        internal static void LogError(string message, Exception exception = null)
        {
            if (ModuleLogger != null && ModuleLogger.IsErrorEnabled)
            {
                innerLogStartupInfo();
                ModuleLogger.Error(message);
                if (exception != null)
                {
                    ModuleLogger.Error(ExceptionManager.ExceptionString(exception));
                }
            }
            else
            {
                Logger.LogError(message);
            }
        }

        internal static bool IsLogErrorEnabled()
        {
            if ((ModuleLogger == null) || (ModuleLogger.IsErrorEnabled == false))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The fallback passes the exception object itself to Logger.LogError, unlike the string
        /// overloads.
        /// </summary>
        internal static void LogError(Exception ex)
        {
            if (ModuleLogger != null && ModuleLogger.IsErrorEnabled)
            {
                innerLogStartupInfo();
                ModuleLogger.Error(ExceptionManager.ExceptionString(ex));
            }
            else
            {
                Logger.LogError(ex);
            }
        }

        /// <summary>
        /// Writes a Debug entry such as LogEnter("Job", "Run", "id: {0}", 7) → "Job.Run(id: 7)". A
        /// null format counts as empty, and a bad format is written to the console, after which the
        /// entry is logged with empty arguments.
        /// </summary>
        internal static void LogEnter(string ClassName, string functionName, string argumentFormat, params object[] args)
        {
            if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
            {
                innerLogStartupInfo();
                string strArgs = "";
                try
                {
                    strArgs = string.Format((argumentFormat ?? ""), args);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.ToString());
                }
                try
                {
                    ModuleLogger.Debug(ClassName + "." + functionName + "(" + strArgs + ")");
                }
                catch
                {
                    //This is not a problem. Happens when CA builds logger is not set.
                }
            }
        }

        /// <summary>
        /// The caller passes preformatted parameter text, so no formatting can fail. ClassName
        /// defaults to empty, which gives ".Run(...)".
        /// </summary>
        internal static void LogEnterC(string loggedParameterInfo = "", string ClassName = "", [CallerMemberName] string functionName = "")
        {
            if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
            {
                innerLogStartupInfo();
                try
                {
                    ModuleLogger.Debug(ClassName + "." + functionName + "(" + loggedParameterInfo + ")");
                }
                catch
                {
                    //This is not a problem. Happens when CA builds logger is not set.
                }
            }
        }

        /// <summary>
        /// The parameterless form, logged as "Class.Method()".
        /// </summary>
        internal static void LogEnter(string ClassName, string functionName)
        {
            if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
            {
                innerLogStartupInfo();
                ModuleLogger.Debug(ClassName + "." + functionName + "()");
            }
        }

        /// <summary>
        /// Same output and formatting as LogEnter, and the format is optional, so LogReturn("Job",
        /// "Run") logs "Job.Run()".
        /// </summary>
        internal static void LogReturn(string ClassName, string functionName, string argumentFormat = null, params object[] args)
        {
            if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
            {
                innerLogStartupInfo();
                try
                {
                    string strArgs = "";
                    try
                    {
                        strArgs = string.Format((argumentFormat ?? ""), args);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.ToString());
                    }
                    ModuleLogger.Debug(ClassName + "." + functionName + "(" + strArgs + ")");
                }
                catch
                {
                    //This is not a problem. Happens when CA builds logger is not set.
                }
            }
        }

        /// <summary>
        /// With no args the format is logged verbatim, so braces in a plain message cause no
        /// FormatException.
        /// </summary>
        internal static void LogDebug(string format, params object[] args)
        {
            if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
            {
                innerLogStartupInfo();
                if (args.Length > 0)
                {
                    ModuleLogger.Debug(string.Format(format, args));
                }
                else
                {
                    ModuleLogger.Debug(format);
                }
            }
        }

        /// <summary>
        /// Logs the full exception string at Debug level and has no fallback when Debug is off.
        /// </summary>
        internal static void LogDebug(Exception ex)
        {
            if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
            {
                innerLogStartupInfo();
                ModuleLogger.Debug(ExceptionManager.ExceptionString(ex));
            }
        }

        /// <summary>
        /// Hands the exception to ExceptionManager without any level check or banner.
        /// </summary>
        internal static void PublishException(Exception exception)
        {
            ExceptionManager.Publish(exception);
        }
    }
}
