/*
 * Appends text to a single log file under the common application data folder. The first write
 * creates the file's directory, and each write opens, appends and closes the file while holding a
 * shared lock, so writes within the process do not interleave.
 */
using System.IO;
using System.Web.Configuration;
namespace Obnevio.WebAccess.Maps
{
	class Logger
	{
		/// <summary>
		/// The log is in the machine's common application data folder (C:\ProgramData on Windows);
		/// both writers append to it.
		/// </summary>
		private static string logFile = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), "Obnevio", "WebAccess", "ArcGISProxy.log");
		private static bool checkedDirectory = false;
		private static object _lockobject = new object();

		public static string GetLogFile()
		{
			return logFile;
		}
		public static void CheckDirectory()
		{
			if (!checkedDirectory && logFile != null)
			{
				Directory.CreateDirectory(Path.GetDirectoryName(logFile));
				// Set only after CreateDirectory succeeds, so a failure leaves it false and the
				// next write tries again.
				checkedDirectory = true;
			}
		}

		public static void Write(string message)
		{
			CheckDirectory();
			if (logFile != null)
			{
				lock (_lockobject)
				{
					using (StreamWriter w = File.AppendText(logFile))
					{
						w.Write(message);
					}
				}
			}
		}

		public static void WriteLine(string message)
		{
			CheckDirectory();
			if (logFile != null)
			{
				lock (_lockobject)
				{
					using (StreamWriter w = File.AppendText(logFile))
					{
						w.WriteLine(message);
					}
				}
			}
		}

	}
}
