// Stand-in for the office document converter's client: starts OfficePdfConverter.exe as a child process per conversion.
using System;
using System.IO;

namespace OfficePdfConverter
{
    public static class OfficePdfConverterClient
    {
        public class LogSettings
        {
            public string LogFileDirectory { get; set; }
            public Logger.LogLevel LogLevel { get; set; }
            public int LogRolloverBytes { get; set; }
            public bool PersistentStorageMode { get; set; }
        }

        private static ConverterProcessProxy s_proxy;

        /// <summary>Sets up the client for the converter program at helperPath.</summary>
        public static void InitHelper(string helperPath, LogSettings logSettings, int operationLimit)
        {
            lock (typeof(OfficePdfConverterClient))
            {
                s_proxy = new ConverterProcessProxy(helperPath, operationLimit);
            }
        }

        /// <summary>
        /// The proxy that runs conversions through the converter program; it is set up here when
        /// InitHelper has not run or named another program and startHelper is true.
        /// </summary>
        public static IOfficePdfConverterService GetHelperProxy(string helperPath, LogSettings logSettings, int operationLimit, bool startHelper)
        {
            lock (typeof(OfficePdfConverterClient))
            {
                if (s_proxy == null || !string.Equals(s_proxy.HelperPath, helperPath, StringComparison.Ordinal))
                {
                    if (!startHelper)
                        throw new InvalidOperationException("The office document converter is not started");
                    s_proxy = new ConverterProcessProxy(helperPath, operationLimit);
                }
                if (!File.Exists(s_proxy.HelperPath))
                    throw new FileNotFoundException("Could not find OfficePdfConverter.exe", s_proxy.HelperPath);
                return s_proxy;
            }
        }

        /// <summary>Ends the conversions still running.</summary>
        public static void ShutdownHelper()
        {
            ConverterProcessProxy proxy;
            lock (typeof(OfficePdfConverterClient))
            {
                proxy = s_proxy;
                s_proxy = null;
            }
            if (proxy != null)
                proxy.Shutdown();
        }
    }
}
