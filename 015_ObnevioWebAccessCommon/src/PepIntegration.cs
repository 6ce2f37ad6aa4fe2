/*
 * Starts product-enrichment reporting for WebAccess through the PEP client library, then sends the
 * current connection count on a timer. Initialize sets up the library with a fixed database file
 * and a randomly named submit file in the configured temp directory, plus this assembly's file
 * version. It then applies registry control and starts the timer, whose callback is Report.
 */
using System;
using System.Threading;
using System.Reflection;
using System.Diagnostics;
using System.IO;
using Obnevio.ProductEnrichmentProgram.ClientLibrary;


namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Handles product enrichment
    /// </summary>
    public class PepIntegration
    {
        /// <summary>
        /// Kept in a static field so the timer stays reachable; an unreferenced
        /// System.Threading.Timer can be garbage collected and stop firing.
        /// </summary>
        private static Timer s_timer;

        /// <summary>
        /// Initialize
        /// </summary>
        public static void Initialize()
        {
            try
            {
                string dbFilePath = Path.Combine(Configuration.GetTempDirectoryPath(), @"pep.db");
                string submitTempFilePath = Path.Combine(Configuration.GetTempDirectoryPath(), Path.GetRandomFileName());

                // Get version from this assembly
                Assembly thisAssembly = Assembly.GetExecutingAssembly();
                string version = FileVersionInfo.GetVersionInfo(thisAssembly.Location).FileVersion;
                Obnevio.ProductEnrichmentProgram.ClientLibrary.PEP.Initialize(
                    new PEPParameters { AppCode = PEP.ApplicationCode.WebAccess, AppVersion = new Version(version),
                    dbFilePath = dbFilePath, submitTempFilePath = submitTempFilePath });
                PEP.Current.ControlFromRegistry();

                // The first report fires after 60 seconds, then every 5 minutes (300,000 ms). Any
                // exception before this line, such as a missing file version, is swallowed and
                // leaves reporting off.
                s_timer = new Timer(new TimerCallback(Report), null, 60 * 1000, 5 * 60 * 1000);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Report
        /// </summary>
        private static void Report(object unused)
        {
            // Swallowing errors keeps one failed report from escaping the thread-pool callback, so
            // later ticks still run.
            try
            {
                int count = ConnectionManager.ConnectionCount;
                PEP.Current.LogEvent("CurrentUsers", 0, false, count.ToString());
            }
            catch
            {
            }
        }
    }
}
