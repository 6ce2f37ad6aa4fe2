/*
 * Static hub that forwards scanning events to every registered IScanningPerformance object. The
 * static constructor reads ScanningSettings once; tracking turns on only when PerformanceEnabled
 * is set, and a flat-file tracker is added when UseFlatFilePerformanceTrace is also set. Any
 * exception while reading settings leaves tracking off. Each Notify method does nothing while
 * Enabled is false, and otherwise calls every object in list order. Exceptions go to
 * Logger.LogException, so a failing object never reaches the caller, but it does skip the
 * remaining objects for that event.
 */
using System;
using System.Collections.Generic;

namespace Obnevio.WebAccess.Common.Scanning
{
    /// <summary>
    /// Performance object used to monitor the performance of Scanning Services.
    /// </summary>
    public static class ScanningPerformance
    {
        /// <summary>
        /// Read by every Notify method; starts false and stays false unless settings say otherwise.
        /// </summary>
        private static bool enabled;
        /// <summary>
        /// Shared list of trackers; settings add at most one flat-file object here.
        /// </summary>
        private static List<IScanningPerformance> performanceObjects;

        static ScanningPerformance()
        {
            enabled = false;
            performanceObjects = new List<IScanningPerformance>();

            try
            {
                ScanningSettings settings = Configuration.GetConfiguration().ScanningSettings;
                if (settings != null && settings.PerformanceEnabled)
                {
                    enabled = true;
                    // With performance enabled but the flat-file trace off, Enabled is true and
                    // the list is empty, so notifications do nothing unless callers add objects.
                    if (settings.UseFlatFilePerformanceTrace)
                    {
                        // Path and flush interval go straight from settings to the tracker, which
                        // opens the file only on its first notification.
                        performanceObjects.Add(new ScanningFlatFilePerformance(settings.PerformanceFlatFilePath,
                                                                        settings.FlatFileFlushTimer));
                    }
                }
            }
            catch
            {
                //No need to do anything with exception,
                //if you can't read settings just ignore.
                enabled = false;
            }
        }

        public static bool Enabled
        {
            get
            {
                return enabled;
            }
            // Can be switched at runtime; turning it on with an empty list still produces no
            // output.
            set
            {
                enabled = value;
            }
        }

        public static List<IScanningPerformance> PerformanceObjects
        {
            get
            {
                // Returns the live list, not a copy, so callers can register their own trackers.
                return performanceObjects;
            }
        }

        public static void NotifyScanningLogin()
        {
            if (Enabled)
            {
                try
                {
                    // The try wraps the whole loop, so an exception from one tracker stops
                    // delivery to the trackers after it.
                    foreach (IScanningPerformance p in PerformanceObjects)
                    {
                        p.NotifyScanningLogin();
                    }
                }
                catch (Exception e)
                {
                    Logger.LogException(e);
                }
            }
        }

        public static void NotifyScanningLogout()
        {
            if (Enabled)
            {
                try
                {
                    foreach (IScanningPerformance p in PerformanceObjects)
                    {
                        p.NotifyScanningLogout();
                    }
                }
                catch (Exception e)
                {
                    Logger.LogException(e);
                }
            }
        }

        public static void NotifyDocumentCreated()
        {
            if (Enabled)
            {
                try
                {
                    foreach (IScanningPerformance p in PerformanceObjects)
                    {
                        p.NotifyDocumentCreated();
                    }
                }
                catch (Exception e)
                {
                    Logger.LogException(e);
                }
            }
        }

        public static void NotifyScanningCall()
        {
            if (Enabled)
            {
                try
                {
                    foreach (IScanningPerformance p in PerformanceObjects)
                    {
                        p.NotifyScanningCall();
                    }
                }
                catch (Exception e)
                {
                    Logger.LogException(e);
                }
            }
        }

        public static void NotifyPageImport(long pages)
        {
            if (Enabled)
            {
                try
                {
                    foreach (IScanningPerformance p in PerformanceObjects)
                    {
                        // pages is passed through unchanged to each tracker.
                        p.NotifyPageImport(pages);
                    }
                }
                catch (Exception e)
                {
                    Logger.LogException(e);
                }
            }
        }

        public static void NotifyPageImportEnded(long pages)
        {
            if (Enabled)
            {
                try
                {
                    foreach (IScanningPerformance p in PerformanceObjects)
                    {
                        p.NotifyPageImportEnded(pages);
                    }
                }
                catch (Exception e)
                {
                    Logger.LogException(e);
                }
            }
        }

        public static void NotifyScanSessionTimeout()
        {
            if (Enabled)
            {
                try
                {
                    foreach (IScanningPerformance p in PerformanceObjects)
                    {
                        // Trackers treat a timeout as ending a login as well as counting it.
                        p.NotifyScanSessionTimeout();
                    }
                }
                catch (Exception e)
                {
                    Logger.LogException(e);
                }
            }
        }
    }
}
