/*
 * Static logging for the helper process, writing to a daily log file and optionally to the
 * console. InitLogger sets the file and console thresholds, the log folder and the rollover size.
 * If no level is passed, it reads the level from the current user's registry. It also starts
 * repository method tracing once per process when a trace path is set in the registry. Each Log
 * overload formats a message and hands it to the string overload. That overload filters by level,
 * stamps the text with time, process id and thread id, and appends it under a lock. Every 100th
 * file write checks the rollover size. Errors inside logging are swallowed.
 */
using System;
using System.IO;
using System.Globalization;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Text;
using System.Threading;
using Microsoft.Win32;

namespace Obnevio.Client.ClientHelper
{
	internal class Logger
	{
        /// <summary>
        /// Lower numbers are more severe; a message is written when its level is at or below the
        /// configured threshold.
        /// </summary>
        public enum LogLevel
        {
            None = 0,
            Critical = 1,
            Important = 5,
            Informational = 10,
            Debug = 100,
        }

        private static string logDir = "";
        
        private static LogLevel logLevel = LogLevel.Critical;
        private static LogLevel consoleLevel = LogLevel.Critical;


        private static int logRolloverBytes = 0 ;

        private static bool initializedRALogging = false ;

        private static object LogLock = new object();
        private static long LogWrites = 0; 
        internal static string hostname = "";

        /// <summary>
        /// With the default -1 console level, no level passes the console check, so nothing is
        /// printed.
        /// </summary>
        public static void InitLogger(int _logLevel = -1, int _consoleLevel = -1, string _logDir = "", int _logRolloverBytes = 0)
        {
            logLevel = (LogLevel)_logLevel;
            consoleLevel = (LogLevel)_consoleLevel;
            logDir = _logDir;
            logRolloverBytes = _logRolloverBytes;

            // When no level is passed, the file level falls back to Critical unless the registry
            // holds an integer level.
            if(_logLevel == -1)
            {
                // Log Level Not Specified, check registry
                try
                {
                    logLevel = LogLevel.Critical;
                    using (RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\Obnevio\\Client8"))
                    {
                        if( key != null )
                        {
                            string logLevelString = key.GetValue("ClientHelperLogLevel", "").ToString() ;
                            int tempLogLevel = 0;
                            if (int.TryParse(logLevelString, out tempLogLevel))
                                logLevel = (LogLevel)tempLogLevel;
                        }
                    }
                }
                catch(Exception)
                {}
            }

            // A log folder is prepared only when file logging is on; an empty folder defaults to a
            // folder under the common application data path.
            if( (int)logLevel > 0 )
            {
                // Create Log Dir if it is null or empty
                if (string.IsNullOrEmpty(logDir))
                {                
                    logDir = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                    logDir = Path.Combine( logDir, @"Obnevio\Client\EventLog\" );
                }

                Directory.CreateDirectory(logDir);
            }

            // The flag makes tracing start only on the first InitLogger call in the process.
            if( !initializedRALogging )
            {
                initializedRALogging = true;
                // Initialize logging for Repository Access
                try
                {
                    using (RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\Obnevio\\LFSO\\10.3"))
                    {
                        if( key != null )
                        {
                            string logDirectory = key.GetValue("TraceLog", "").ToString() ;
                            if (!String.IsNullOrEmpty(logDirectory))
                            {
                                // The trace file name joins the registry path, the process name,
                                // the start time and the process id.
                                Obnevio.RepositoryAccess.MethodTracer.InitializeMethodTracer( string.Format(@"{0}-{1}-{2}_{3}.log", logDirectory, "ClientHelper.exe", DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"), Process.GetCurrentProcess().Id) );
                            }
                        }
                    }
                }
                catch(Exception)
                {}
            }
        }

		/// <summary>
		/// Walks the inner-exception chain and writes each message and stack trace into one log
		/// entry.
		/// </summary>
		public static void Log(Exception ex, LogLevel logLevel = LogLevel.Critical)
		{
			StringBuilder sb = new StringBuilder();
			for (Exception tmpEx = ex; tmpEx != null; tmpEx = tmpEx.InnerException)
			{
				sb.AppendLine("  Message: " + tmpEx.Message);
				sb.AppendLine("  Stack trace: " + tmpEx.StackTrace);
			}
			Log( sb.ToString(), logLevel );
		}

		public static void Log(string logMessage, System.Collections.Generic.Dictionary<string, string> messageObj, LogLevel level)
		{
            // Returns early only when the level is too verbose for both the file and the console.
            if ((int)level > (int)logLevel && (int)level > (int)consoleLevel)
                return;
            try
            {
                if (messageObj == null || messageObj.Count == 0)
                {
                    Log(logMessage, level);
				}
                else
                {
					int count = 0;
					foreach( string key in messageObj.Keys )
					{
						string value = messageObj[key];
						// Values are cut to 100 characters plus "...", and the loop stops after
						// the 51st key so that one entry stays bounded.
						if( value.Length > 100 )
							value = value.Substring(0, 100) + "...";
						logMessage = logMessage + "\r\n\t" + key + ": " + value;
						count++;
						if( count > 50 )
							break;
					}
                    Log(logMessage, level);
				}
            } 
            catch (Exception){}
		}
		
        public static void Log(string logMessage, LogLevel level)
        {
            if ((int)level > (int)logLevel && (int)level > (int)consoleLevel)
                return;
            try
            {
                // The machine name is cleaned once and cached. Every invalid file-name character
                // is joined into a regex alternation and replaced with "_" so the name can be used
                // in the log file name.
                if( hostname == "" )
                {
		            StringBuilder escapeCharsBuilder = new StringBuilder() ;
		            foreach( char c in Path.GetInvalidFileNameChars() )
		            {
			            escapeCharsBuilder.Append( Regex.Escape(c.ToString()) + "|" ) ;
		            }
		            escapeCharsBuilder.Remove( escapeCharsBuilder.Length-1, 1 ) ;
		            
		            hostname = Regex.Replace( Environment.MachineName, escapeCharsBuilder.ToString(), "_" );
                }

                DateTime now = DateTime.Now ;
                string dateString = now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                // One file per machine per day, e.g. ClientHelper_HOST_2024-01-31.log, inside
                // logDir.
                string eventLogPath = Path.Combine(logDir, string.Format("ClientHelper_{0}_{1}.log", hostname, dateString));

                // The process and thread ids are padded to five digits in the form [00123:00007].
                string logEntry = string.Format(
                    "{0} [{1:00000}:{2:00000}]: {3}",
                    now.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture), 
                    Process.GetCurrentProcess().Id,
                    Thread.CurrentThread.ManagedThreadId, 
                    logMessage );

                if ((int)level <= (int)logLevel)
                {
                    lock (LogLock)
                    {
                        // The size check runs on every 100th file write only, so a file can grow
                        // past the limit until the next check.
                        if ((++LogWrites % 100) == 0)
                            CheckRollover(eventLogPath);
                        
                        using (StreamWriter sw = File.AppendText(eventLogPath))
                        {
                            sw.WriteLine(logEntry);
                        }
                    }
                }

                if ((int)level <= (int)consoleLevel)
                    Console.WriteLine(logEntry);
                    
            }
            catch(Exception)
            {}
        }

		/// <summary>
		/// Does nothing when the rollover size is 0 or less. Otherwise a file at or over the limit
		/// is renamed to the first free numbered name. For example, if name.1 exists and name.2
		/// does not, it is renamed to name.2, and the next write starts a new file.
		/// </summary>
		private static void CheckRollover(string eventLogPath)
		{
			if( logRolloverBytes <= 0 )
				return;
				
			try
			{
				FileInfo logFileInfo = new FileInfo(eventLogPath);
				if( logFileInfo.Length >= logRolloverBytes )
				{
					int rollNumber = 1;
					while( File.Exists( eventLogPath + "." + rollNumber ) )
					{
						rollNumber ++ ;
					}
					File.Move( eventLogPath, eventLogPath + "." + rollNumber );
				}
			}
			catch( Exception _e )
			{
				Log(_e);
			}
		}
	}
}
