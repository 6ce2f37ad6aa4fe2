/*
 * Process-wide static logging that writes timestamped lines to hourly files and to the console,
 * each with its own level threshold. InitLogger sets the thresholds, directory, rollover size and
 * storage mode. When no log level is given it reads the level from the registry, falling back to
 * Critical, and it ensures the directory exists. The Log overloads filter by level and pass text
 * to InternalLog, which builds the file path and line, appends under a lock and every hundred
 * writes checks whether the file should be renamed for rollover. InitializeRATracing starts or
 * stops RepositoryAccess method tracing, and GetLogSettings passes the same settings to the office
 * converter client.
 */
using System;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Microsoft.Win32;
using Obnevio.RepositoryAccess;
using Obnevio.DocumentServices;
using System.ServiceModel;
using OfficePdfConverter;


namespace WebAccessHelper
{
    internal class Logger
    {
        /// <summary>
        /// Both levels default to -1. For the file this means read the registry. For the console it
        /// means nothing is printed, because every defined level is greater than -1 and console
        /// output needs level &lt;= consoleLevel.
        /// </summary>
        public static void InitLogger(int _logLevel = -1, int _consoleLevel = -1, string _logDir = "", int _logRolloverBytes = 0, bool _persistentStorageMode = false)
        {
            logLevel = (LogLevel)_logLevel;
            consoleLevel = (LogLevel)_consoleLevel;
            logDir = _logDir;
            logRolloverBytes = _logRolloverBytes;
            persistentStorageMode = _persistentStorageMode;

            // A missing or non-numeric registry value leaves the level at Critical. Any integer is
            // accepted: for example, 7 logs Critical (1) and Important (5) but not Informational
            // (10).
            if (_logLevel == -1)
            {
                // Try to obtain log level from registry
                try
                {
                    logLevel = LogLevel.Critical;
                    // First determine if we're using v4.55+ and our own registry settings are there
                    using (RegistryKey baseKey = Registry.LocalMachine.OpenSubKey(@"Software\Obnevio\WebAccess"))
                    {
                        if (baseKey != null)
                        {
                            string logLevelStr = baseKey.GetValue("WebAccessHelperLogLevel", "").ToString();
                            int logLevelInt = 0;
                            if (Int32.TryParse(logLevelStr, out logLevelInt))
                            {
                                logLevel = (LogLevel)logLevelInt;
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    // Don't let crazy logging or registry stuff stop us from going on with our lives.
                }
            }

            // A directory must always be set, because InternalLog combines it with the file name.
            if (string.IsNullOrEmpty(logDir))
            {
                logDir = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                logDir = Path.Combine(logDir, @"Obnevio\WebAccess\EventLog\");
            }

            // Ensure the base of the logging directory exists
            Directory.CreateDirectory(logDir);
        }

        private static string logDir = "";
        private static LogLevel logLevel = LogLevel.Critical;
        private static LogLevel consoleLevel = LogLevel.Critical;
        private static int logRolloverBytes = 0;
        private static bool persistentStorageMode = false;

        /// <summary>
        /// Records whether MethodTracer was started, so that an empty directory shuts tracing down
        /// only if it was running.
        /// </summary>
        private static bool g_tracingInitialized = false;

        /// <summary>
        /// Enables or disables RA tracing
        /// </summary>
        /// <param name="operationId"></param>
        /// <param name="raTraceDir">Directory to produce traces in. If null or empty, will disable RA tracing.</param>
        public static void InitializeRATracing(string raTraceDir, string operationId)
        {
            try
            {
                if (!string.IsNullOrEmpty(raTraceDir))
                {
                    // Trailing backslashes are trimmed. The file name joins the yyyy-MM-dd date
                    // and the operation id, so each operation gets its own trace file per day.
                    string cleanedLogDir = raTraceDir.TrimEnd('\\');
                    Directory.CreateDirectory(cleanedLogDir);
                    DateTime logDateTime = DateTime.Now;
                    string date = logDateTime.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
                    string raMethodTracerPath = Path.Combine(cleanedLogDir, "WebAccessHelper_RepositoryAccess_" + date + "_" + operationId + ".log");
                    Log("Enabling RepositoryAccess tracing at " + raMethodTracerPath, LogLevel.Informational);
                    MethodTracer.InitializeMethodTracer(raMethodTracerPath);
                    g_tracingInitialized = true;
                }
                else if (g_tracingInitialized)
                {
                    MethodTracer.ShutdownMethodTracer();
                    g_tracingInitialized = false;
                }
            }
            catch (Exception ex)
            {
                // A failure is logged and printed, and g_tracingInitialized keeps its previous
                // value.
                Log(ex, LogLevel.Critical);
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Lower numbers are more severe, and a message passes when its level is &lt;= the
        /// threshold. A threshold of Informational (10) therefore admits Critical, Important and
        /// Informational but not Debug.
        /// </summary>
        public enum LogLevel
        {
            None = 0,
            Critical = 1,
            Important = 5,
            Informational = 10,
            Debug = 100,
        }

        private static object LogLock = new object();
        /// <summary>
        /// Counts file writes; it is only changed under LogLock and is used to space out rollover
        /// checks.
        /// </summary>
        private static long LogWrites = 0;

        /// <summary>
        /// The message text and stack trace of every exception in the inner-exception chain are
        /// collected. Level filtering is left to InternalLog.
        /// </summary>
        public static void Log(Exception ex, LogLevel logLevel = LogLevel.Critical)
        {
            StringBuilder sb = new StringBuilder();
            for (Exception exception = ex; (exception != null); exception = exception.InnerException)
            {
                sb.AppendLine(string.Format("  Message: {0}", exception.Message));
                sb.AppendLine(string.Format("  Stack trace: {0}", exception.StackTrace));
            }

            InternalLog(sb.ToString(), logLevel);
        }

        private static string EnsureSingleLine(string input)
        {
            // Remove all new lines as we don't want to break apart log messages.
            return input.Replace("\r", "\\r").Replace("\n", "\\n");
        }

        public static void Log(string logMessage, Dictionary<String, String> messageObj, LogLevel level)
        {
            // The message is dropped early only when neither the file threshold nor the console
            // threshold admits it.
            if (level > logLevel && level > consoleLevel)
            {
                return;
            }

            // Sanitize log
            logMessage = EnsureSingleLine(logMessage);

            // Log each item
            try
            {
                if (messageObj == null || messageObj.Count == 0)
                {
                    InternalLog(logMessage, level);
                }
                else
                {

                    foreach (string key in messageObj.Keys)
                    {
                        string val = messageObj[key];
                        // Long values are shortened: a 150-character value becomes its first 100
                        // characters followed by "...". A null value throws here, and the catch
                        // below drops the whole message.
                        if (val.Length > 100)
                        {
                            val = val.Substring(0, 100) + "...";
                        }

                        // Each key and value is flattened before the separator is added, so every
                        // entry lands on its own tab-indented line.
                        logMessage += "\r\n\t" + EnsureSingleLine(key) + ": " + EnsureSingleLine(val);
                    }
                    InternalLog(logMessage, level);
                }
            }
            // Don't let logging stuff ruin the show, just continue if that happens.
            catch (Exception)
            { }
        }

        public static void Log(string logMessage, LogLevel level)
        {
            if (level > logLevel && level > consoleLevel)
            {
                return;
            }

            InternalLog(logMessage, level);
        }

        /// <summary>
        /// Holds the machine name with invalid file-name characters replaced; it is computed once,
        /// on the first log call.
        /// </summary>
        internal static string hostname = "";

        private static void InternalLog(string logMessage, LogLevel level)
        {
            if (level > logLevel && level > consoleLevel)
            {
                return;
            }

            try
            {
                // Remove bad Windows file name chars
                if (hostname == "")
                {
                    StringBuilder filterChars = new StringBuilder();
                    foreach (char c in Path.GetInvalidFileNameChars())
                    {
                        // The escaped invalid characters are joined into a regex alternation, so
                        // each such character in the machine name becomes "_".
                        filterChars.Append(System.Text.RegularExpressions.Regex.Escape(c.ToString()) + "|");
                    }
                    // remove trailing | char
                    filterChars.Remove(filterChars.Length - 1, 1);

                    hostname = System.Text.RegularExpressions.Regex.Replace(Environment.MachineName, filterChars.ToString(), "_");
                }

                DateTime logDateTime = DateTime.Now;
                // The date includes the hour, so a new file starts every hour. Persistent storage
                // mode adds the sanitized machine name to the file name.
                string date = logDateTime.ToString("yyyy-MM-dd_HH", System.Globalization.CultureInfo.InvariantCulture);
                string logPath;
                if (persistentStorageMode)
                {
                    logPath = Path.Combine(logDir, string.Format("WebAccessHelper_{0}_{1}.log", hostname, date));
                }
                else
                {
                    logPath = Path.Combine(logDir, string.Format("WebAccessHelper_{0}.log", date));
                }


                string line = string.Format("{0} [{1:00000}:{2:00000}]: {3}", logDateTime.ToString("yyyy-MM-dd HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture), System.Diagnostics.Process.GetCurrentProcess().Id, Thread.CurrentThread.ManagedThreadId, logMessage);

                // File and console output are decided separately, so one message can go to either,
                // both or neither.
                if (level <= logLevel)
                {
                    lock (LogLock)
                    {
                        // Coalesce rollover checks to save some I/O
                        if (++LogWrites % 100 == 0)
                        {
                            CheckRollover(logPath);
                        }

                        // AppendText creates the file if it is missing, and the writer is opened
                        // and closed for each line.
                        using (StreamWriter sw = File.AppendText(logPath))
                        {
                            sw.WriteLine(line);
                        }
                    }
                }

                if (level <= consoleLevel)
                {
                    Console.WriteLine(line);
                }
            }
            // Don't let logging stuff ruin the show, just continue if that happens.
            catch (Exception)
            { }
        }

        /// <summary>
        /// A limit of 0 or less disables rollover. Otherwise the file is moved to the first free
        /// numeric suffix: if .1 and .2 already exist, it becomes .3.
        /// </summary>
        private static void CheckRollover(string eventLogPath)
        {
            if (logRolloverBytes <= 0)
            {
                return;
            }
            try
            {
                FileInfo fi = new FileInfo(eventLogPath);
                if (fi.Length >= logRolloverBytes)
                {
                    int rolloverSuffix = 1;
                    while (File.Exists(eventLogPath + "." + rolloverSuffix))
                    {
                        rolloverSuffix++;
                    }

                    File.Move(eventLogPath, eventLogPath + "." + rolloverSuffix);
                }
            }
            catch (Exception ex)
            {
                // Failures are logged at Critical. This runs on the thread that already holds
                // LogLock, and that lock is reentrant for the same thread.
                Logger.Log(ex, Logger.LogLevel.Critical);
            }
        }

        public static OfficePdfConverterClient.LogSettings GetLogSettings()
        {
            // logLevel is cast by its numeric value into the converter's own LogLevel enum.
            return new OfficePdfConverterClient.LogSettings
            {
                LogFileDirectory = logDir,
                LogLevel = (OfficePdfConverter.Logger.LogLevel)logLevel,
                LogRolloverBytes = logRolloverBytes,
                PersistentStorageMode = persistentStorageMode
            };
        }
    }
}
