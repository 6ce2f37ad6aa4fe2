/*
 * Gathers process, machine and disk health figures into a nested dictionary snapshot, logs it as
 * JSON and keeps it for readers. The static constructor seeds the CPU baseline and an initial
 * license entry. Each CheckHealthPeriodically call then builds a fresh snapshot section by section
 * (license, memory, CPU, activity, disk), storing an error message under a section key instead of
 * throwing when a probe fails. CPU percentages are deltas against tick counts and timestamps kept
 * in static fields from the previous call, so results depend on the interval between calls.
 * GetLatestValues copies whichever snapshot was last swapped in.
 */
using App.Metrics.Gauge;
using Obnevio.WebAccess.Common.Metrics;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Security.AccessControl;
using System.Threading;
using System.Web.Script.Serialization;

namespace Obnevio.WebAccess.Common
{
  public class HealthMonitor
  {
    #region Fields

    /// <summary>
    /// Total CPU time of this process at the previous sample, in ticks; the next sample subtracts
    /// it to get the CPU time used in between.
    /// </summary>
    private static long oldCPUTimeTicks = 0;
    /// <summary>
    /// UTC time of the previous process CPU sample; the static constructor sets it, so the first
    /// periodic call measures from type initialization.
    /// </summary>
    private static DateTime lastMonitorTime = DateTime.MinValue;
    /// <summary>
    /// Last CPU tick count per helper process ID. It is rebuilt on every pass, so it only holds
    /// PIDs that were read successfully last time; a PID missing here counts from zero.
    /// </summary>
    private static Dictionary<int, long> waHelperTicksDict = new Dictionary<int, long>();
    /// <summary>
    /// One shared timestamp for all helpers. It is reset once after all helpers are read, so every
    /// helper's interval is measured from the previous pass.
    /// </summary>
    private static DateTime waHelperLastMonitorTime = DateTime.MinValue;
    /// <summary>
    /// Latest published snapshot. It is replaced as a whole at the end of each periodic check
    /// rather than edited, so entries set by the static constructor, such as a CPU baseline error,
    /// are gone after the first replacement.
    /// </summary>
    private static ConcurrentDictionary<string, object> healthProps = new ConcurrentDictionary<string, object>();
    /// <summary>
    /// Physical memory of the machine in bytes, read once at startup; it stays zero if the lookup
    /// fails, because that error is swallowed.
    /// </summary>
    private static long m_totalMachineMemory = 0;

    #endregion

    #region Constructors

    /// <summary>
    /// Runs once before the class is first used. A failure reading the process CPU time is recorded
    /// in the snapshot instead of thrown, which leaves the baseline at zero.
    /// </summary>
    static HealthMonitor() 
    {
      lastMonitorTime = DateTime.UtcNow;
      try
      {
        using (Process proc = Process.GetCurrentProcess())
        {
          oldCPUTimeTicks = proc.TotalProcessorTime.Ticks;
        }
      }
      catch (Exception ex)
      {
        healthProps["CPUusageErrorFromW3WPEXE"] = ex.Message;
      }
      try
      {
        m_totalMachineMemory = (long)new Microsoft.VisualBasic.Devices.ComputerInfo().TotalPhysicalMemory;
      }
      catch (Exception) { }
      healthProps["License"] = GetLicenseProps();
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Reads the health-monitoring switch from configuration; any error while loading it is logged
    /// and the method returns false, so monitoring is treated as off.
    /// </summary>
    public static bool MonitorHealth()
    {
      bool monitorHealth = false;
      try
      {
        monitorHealth = WAConfigHelper.GetConfiguration().LoggingOptions.HealthMonitoringEnabled;
      }
      catch (Exception ex)
      {
        Logger.LogCriticalException(ex);
      }
      return monitorHealth;
    }

    #endregion

    #region Private Methods
    /// <summary>
    /// Walks the directory tree depth-first, adding each file's length and a count of one into the
    /// caller's accumulators. Nothing is caught here: an unreadable subfolder throws out of the
    /// whole walk, and the callers then record an error and discard the partial totals.
    /// </summary>
    private static void getDirectorySize(DirectoryInfo di, ref long totalSize, ref long fileCount)
    {
      foreach (FileInfo file in di.EnumerateFiles())
      {
        totalSize += file.Length;
        fileCount += 1;
      }
      foreach (DirectoryInfo subDirectory in di.EnumerateDirectories())
      {
        getDirectorySize(subDirectory, ref totalSize, ref fileCount);
      }
    }
    #endregion

    #region Health Monitor

    /// <summary>
    /// Returns a shallow copy of the top-level snapshot, so callers can add or remove keys without
    /// touching it; the nested section dictionaries are still shared.
    /// </summary>
    public static Dictionary<string, object> GetLatestValues()
    {
      return new Dictionary<string, object>(healthProps);
    }

    /// <summary>
    /// Builds a new dictionary on each call holding the expiration and databases, or only
    /// LicenseError if reading the license throws.
    /// </summary>
    private static Dictionary<string, object> GetLicenseProps()
    {
      Dictionary<string, object> environment = new Dictionary<string, object>();
      try
      {
        License license = License.GetLicense();
        environment["LicenseExpiration"] = license.ExpirationDate;
        environment["LicenseDatabases"] = license.Databases;
      }
      catch (Exception ex)
      {
        environment["LicenseError"] = ex.Message;
      }
      return environment;
    }

    /// <summary>
    /// Builds a complete new snapshot and publishes it at the end. Sections are independent, so one
    /// failing probe leaves the others filled. Both CPU sections advance the static baselines, so
    /// two calls in quick succession give the second one a very short interval.
    /// </summary>
    public static void CheckHealthPeriodically()
    {
      ConcurrentDictionary<string, object> trimmedHealthProps = new ConcurrentDictionary<string, object>();
      trimmedHealthProps["License"] = GetLicenseProps();

      Dictionary<string, object> memory = new Dictionary<string, object>();

      try
      {
        memory["MachineTotal"] = m_totalMachineMemory;
      }
      catch (Exception ex)
      {
        memory["MemoryError"] = ex.Message;
      }

      try
      {
        using (Process proc = Process.GetCurrentProcess())
        {
          memory["W3WPWorkingSet"] = proc.WorkingSet64;
          memory["W3WPPrivateBytes"] = proc.PrivateMemorySize64;
        }
      }
      catch (Exception ex)
      {
        memory["MemoryError"] = ex.Message;
      }

      // Starts as an empty list, so if listing helpers throws, the CPU section below still sees
      // zero instances and reports the helper as not running.
      List<WebAccessHelperClient.WebAccessHelperInstanceInfo> instances = new List<WebAccessHelperClient.WebAccessHelperInstanceInfo>();

      try
      {
        instances = WebAccessHelperClient.GetAllWebAccessHelperInstances();
        if (instances.Count == 0)
        {
          memory["WebAccessHelper"] = "webaccessHelper.exe is not running";
        }
        else
        {
          memory["WebAccessHelper"] = new Dictionary<string, object>();
          Dictionary<string, object> waHelpers = (Dictionary<string, object>)memory["WebAccessHelper"];
          foreach (WebAccessHelperClient.WebAccessHelperInstanceInfo info in instances)
          {
            try
            {
              // The PID entry is created before the process lookup, so a helper that exited in
              // between stays as an empty dictionary.
              waHelpers[info.PID.ToString()] = new Dictionary<string, object>();
              Dictionary<string, object> waHelper = (Dictionary<string, object>)waHelpers[info.PID.ToString()];
              using (Process proc = Process.GetProcessById(info.PID))
              {
                waHelper["WebAccessHelperWorkingSet"] = proc.WorkingSet64;
                waHelper["WebAccessHelperPrivateBytes"] = proc.PrivateMemorySize64;
              }
            }
            catch (ArgumentException)
            {
              // process terminated
            }
            catch (Exception ex)
            {
              // Other errors go under one shared key beside the PID entries, so with several
              // failures only the last message remains.
              waHelpers["WebAccessHelperMemoryError"] = ex.Message;
            }
          }
        }
      }
      catch (Exception ex)
      {
        memory["WebAccessHelper"] = ex.Message;
      }

      trimmedHealthProps["Memory"] = memory;

      Dictionary<string, object> cpu = new Dictionary<string, object>();
      try
      {
        using (Process proc = Process.GetCurrentProcess())
        {
          TimeSpan totalProcesorTime = proc.TotalProcessorTime;
          long newCPUTimeTicks = totalProcesorTime.Ticks;
          double totalCPUTimeDiff = 0;
          // Usage is computed only when the tick count grew; otherwise it stays 0.
          if (newCPUTimeTicks > oldCPUTimeTicks)
          {
            double usedTicks = (newCPUTimeTicks - oldCPUTimeTicks);
            long processorCount = Environment.ProcessorCount;
            TimeSpan interval = DateTime.UtcNow.Subtract(lastMonitorTime);

            // Fraction of total machine capacity: CPU ticks used divided by wall-clock ticks times
            // cores. Example: 4 cores, a 10 s interval (100,000,000 ticks) and 200,000,000 ticks
            // used give 200,000,000 / 400,000,000 = 0.5.
            totalCPUTimeDiff = usedTicks / (processorCount * interval.Ticks);
          }
          // Converted to a whole percentage by truncation, so 0.5 becomes 50 and 0.499 becomes 49.
          cpu["W3WPCpuUsage"] = (int)(totalCPUTimeDiff * 100);
          cpu["W3WPCpuTicks"] = newCPUTimeTicks;
          // The process start time is local time, so local Now is used to get the uptime in
          // seconds.
          cpu["W3WPUptime"] = (int)(DateTime.Now.Subtract(proc.StartTime)).TotalSeconds;
          // Baselines advance only after a successful read; if the process lookup throws, the next
          // pass measures from the older baseline.
          lastMonitorTime = DateTime.UtcNow;
          oldCPUTimeTicks = newCPUTimeTicks;
        }

        // get total thread counts
        int maxWorkerThreadCount;
        int maxIOThreadCount;
        ThreadPool.GetMaxThreads(out maxWorkerThreadCount, out maxIOThreadCount);
        int availableWorkerThreadCount;
        int availableIOThreadCount;
        ThreadPool.GetAvailableThreads(out availableWorkerThreadCount, out availableIOThreadCount);
        cpu["W3WPMaxWorkerThreadCount"] = maxWorkerThreadCount;
        cpu["W3WPMaxIOThreadCount"] = maxIOThreadCount;
        cpu["W3WPAvailableWorkerThreadCount"] = availableWorkerThreadCount;
        cpu["W3WPAvailableIOThreadCount"] = availableIOThreadCount;

        // internal App.Metrics Prometheus endpoint stats
        GaugeOptions activeGauge = AppMetrics.WebClientAppMetrics.CreateGaugeOptions("Active thread count", App.Metrics.Unit.Threads);
        // Active workers are derived as maximum minus available; for example, 100 max and 93
        // available give 7.
        AppMetrics.WebClientAppMetrics.UpdateGauge(activeGauge, maxWorkerThreadCount - availableWorkerThreadCount);
        GaugeOptions maxGauge = AppMetrics.WebClientAppMetrics.CreateGaugeOptions("Maximum thread count", App.Metrics.Unit.Threads);
        AppMetrics.WebClientAppMetrics.UpdateGauge(maxGauge, maxWorkerThreadCount);
        GaugeOptions availableGauge = AppMetrics.WebClientAppMetrics.CreateGaugeOptions("Available thread count", App.Metrics.Unit.Threads);
        AppMetrics.WebClientAppMetrics.UpdateGauge(availableGauge, availableWorkerThreadCount);
      }
      catch (Exception ex)
      {
        cpu["CpuError"] = ex.Message;
      }

      try
      {
        using (Process proc = Process.GetCurrentProcess())
        {
          // Read in its own try block, so a failure here does not discard the CPU and thread pool
          // figures above.
          cpu["W3WPThreadCount"] = proc.Threads.Count;
        }
      }
      catch (Exception ex)
      {
        cpu["W3WPThreadCountError"] = ex.Message;
      }
      try
      {
        Dictionary<int, long> newWaHelperTicksDict = new Dictionary<int, long>();
        if (instances.Count == 0)
        {
          cpu["WebAccessHelper"] = "webaccessHelper.exe is not running";
        }
        else
        {
          cpu["WebAccessHelper"] = new Dictionary<string, object>();
          Dictionary<string, object> waHelpers = (Dictionary<string, object>)cpu["WebAccessHelper"];
          // One interval serves all helpers and is measured from the previous pass. On the first
          // pass the timestamp is DateTime.MinValue, so the interval is enormous and usage
          // truncates to 0.
          TimeSpan waHelperInterval = DateTime.UtcNow.Subtract(waHelperLastMonitorTime);
          foreach (WebAccessHelperClient.WebAccessHelperInstanceInfo info in instances)
          {
            waHelpers[info.PID.ToString()] = new Dictionary<string, object>();
            Dictionary<string, object> waHelper = (Dictionary<string, object>)waHelpers[info.PID.ToString()];
            try
            {
              using (Process proc = Process.GetProcessById(info.PID))
              {
                TimeSpan totalProcesorTime = proc.TotalProcessorTime;
                long waHelperCPUTicks = totalProcesorTime.Ticks;
                long oldwaHelperCPUTimeTicks = 0;
                // A PID seen for the first time yields 0 old ticks, so its whole lifetime CPU time
                // is divided by the shared interval.
                waHelperTicksDict.TryGetValue(info.PID, out oldwaHelperCPUTimeTicks);
                // When the tick count did not grow, no usage key is written for that helper at
                // all.
                if (waHelperCPUTicks > oldwaHelperCPUTimeTicks)
                {
                  double usedTicks = (waHelperCPUTicks - oldwaHelperCPUTimeTicks);
                  long processorCount = Environment.ProcessorCount;
                  TimeSpan interval = waHelperInterval;

                  double totalProcesorTimeDiff = usedTicks / (processorCount * interval.Ticks);
                  waHelper["WebAccessHelperCpuUsage"] = (int)(totalProcesorTimeDiff * 100);
                }
                waHelper["WebAccessHelperCpuTicks"] = waHelperCPUTicks;
                waHelper["WebAccessHelperUptime"] = (int)(DateTime.Now.Subtract(proc.StartTime)).TotalSeconds;
                // Only helpers that were read successfully are carried into the next baseline.
                newWaHelperTicksDict[info.PID] = waHelperCPUTicks;
              }
            }
            catch (ArgumentException)
            {
              // process terminated
            }
            catch (Exception ex)
            {
              waHelper["WebAccessHelperCpuError"] = ex.Message;
            }
          }
          // Reset only when helpers were present; with none running, the timestamp keeps its older
          // value.
          waHelperLastMonitorTime = DateTime.UtcNow;
        }
        // Replacing the dictionary drops PIDs that exited or failed, so a reused PID starts again
        // from zero.
        waHelperTicksDict = newWaHelperTicksDict;
      }
      catch (Exception ex)
      {
        cpu["CpuError"] = ex.Message;
      }
      trimmedHealthProps["CPU"] = cpu;

      Dictionary<string, object> performance = new Dictionary<string, object>();

      try
      {
        // A point-in-time list of running operations; an empty list yields an empty dictionary.
        List<WebStats.WebStatsOperationInfo> activity = WebStats.GetCurrentlyRunningOperations();
        Dictionary<string, int> dict = new Dictionary<string, int>();
        foreach (WebStats.WebStatsOperationInfo info in activity)
        {
          // Running operations are grouped by handler type/request with a count for each group.
          string key = string.Format("{0}/{1}", info.HandlerType, info.Request);
          if (dict.ContainsKey(key))
          {
            dict[key] += 1;
          }
          else
          {
            dict[key] = 1;
          }
        }
        performance["W3WPActivity"] = dict;
      }
      catch (Exception ex)
      {
        performance["ActivityError"] = ex.Message;
      }

      trimmedHealthProps["Activity"] = performance;

      Dictionary<string, object> drives = new Dictionary<string, object>();

      try
      {
        DriveInfo[] allDrives = DriveInfo.GetDrives();

        foreach (DriveInfo d in allDrives)
        {
          // Drives that are not ready, such as empty removable media, are skipped; each ready
          // drive is keyed by its name.
          if (d.IsReady)
          {
            Dictionary<string, object> values = new Dictionary<string, object>();
            values["FreeSpace"] = d.TotalFreeSpace;
            values["TotalSize"] = d.TotalSize;
            drives[d.Name] = values;
          }
        }
      }
      catch (Exception ex)
      {
        drives["DriveError"] = ex.Message;
      }

      try
      {
        DirectoryInfo tempFolderInfo = new DirectoryInfo(WAConfigHelper.GetTempDirectoryPath());
        long folderSize = 0;
        long fileCount = 0;
        // Sizes are written only after the full walk succeeds, so a failure leaves only
        // TempFolderError.
        getDirectorySize(tempFolderInfo, ref folderSize, ref fileCount);
        drives["TempFolderSize"] = folderSize;
        drives["TempFolderFileCount"] = fileCount;
      }
      catch (Exception ex)
      {
        drives["TempFolderError"] = ex.Message;
      }

      try
      {
        DirectoryInfo cacheFolderInfo = new DirectoryInfo(WAConfigHelper.GetCacheDirectoryPath());
        long folderSize = 0;
        long fileCount = 0;
        // Same rule as the temp folder: any failure in the walk leaves only CacheFolderError.
        getDirectorySize(cacheFolderInfo, ref folderSize, ref fileCount);
        drives["CacheFolderSize"] = folderSize;
        drives["CacheFolderFileCount"] = fileCount;
      }
      catch (Exception ex)
      {
        drives["CacheFolderError"] = ex.Message;
      }

      trimmedHealthProps["Disk"] = drives;

      // The serialized snapshot is logged before it replaces the previous one.
      PerformanceMonitor.LogHealthCheck(new JavaScriptSerializer().Serialize(trimmedHealthProps));

      // A single reference swap, so GetLatestValues copies either the old snapshot or the new one,
      // never a half-built one.
      healthProps = trimmedHealthProps;
    }
    #endregion
  }
}
