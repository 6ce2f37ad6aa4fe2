/*
 * Keeps a pool of separate WebAccessHelper.exe processes and lends them out as job clients that
 * reach the helper through a WCF IWebAccessHelperService proxy. InitHelper fills the pool in the
 * background. GetClient waits until the number of running jobs is within the configured limit,
 * takes the pooled helper idle the longest (or launches a new one), pings it, and wraps it in a
 * WebAccessHelperJobClient registered in s_runningJobs. Disposing that client sends the process to
 * HelperJobComplete, which puts it back in the pool or retires it, launching a replacement when
 * the pool runs low. TrimFailedClients kills helpers whose operations stay idle too long, and
 * ShutdownHelpers exits pooled and busy helpers alike.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Resources;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Security.Cryptography;
using System.Security.AccessControl;
using System.ServiceModel;
using System.Threading;
using System.Web;
using System.Web.Management;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.WebStorage;
using WebAccessHelper;
using Obnevio.WebAccess.Common.Util;

namespace Obnevio.WebAccess.Common
{
    public class WebAccessHelperClient
    {
        /// <summary>
        /// Reports the transport picked by the most recent LaunchHelperProcess call, so before any
        /// launch it returns the NamedPipe initial value.
        /// </summary>
        public static WebAccessHelperClientType GetHelperType()
        {
            return s_helperType;
        }

        /// <summary>
        /// LaunchHelperProcess sets this each time: NamedPipe, or Http under Mono, whose WCF has no
        /// named pipes.
        /// </summary>
        private static WebAccessHelperClientType s_helperType = WebAccessHelperClientType.NamedPipe;
        /// <summary>
        /// Holds only idle helpers: GetProcess removes a helper while a job uses it, and
        /// HelperJobComplete may put it back afterwards.
        /// </summary>
        private static WebAccesHelperProcessPool s_WebAccessProcessPool = new WebAccesHelperProcessPool();
        /// <summary>
        /// Running job clients keyed by JobClientGuid. GetClient compares its Count with the
        /// concurrency limit, and TrimFailedClients, ShutdownHelpers and
        /// GetAllWebAccessHelperInstances read its values.
        /// </summary>
        private static ConcurrentDictionary<string, WebAccessHelperJobClient> s_runningJobs = new ConcurrentDictionary<string, WebAccessHelperJobClient>();

        /// <summary>
        /// Pass-through over the helper proxy: each call is forwarded unchanged, and any exception
        /// is logged as important and rethrown with "throw;", so the caller still gets the original
        /// WCF exception and stack.
        /// </summary>
        public class WebAccessHelperProxyWrapper
        {
            private IWebAccessHelperService _helperService;

            public WebAccessHelperProxyWrapper(IWebAccessHelperService helperService)
            {
                _helperService = helperService;
            }

            public Dictionary<string, string> BeginOperation(string name, Dictionary<string, string> options)
            {
                try
                {
                    return _helperService.BeginOperation(name, options);
                }
                catch (Exception ex)
                {
                    Logger.LogImportantException(ex);
                    throw;
                }
            }

            public void CancelOperation(string operationId)
            {
                try
                {
                    _helperService.CancelOperation(operationId);
                }
                catch (Exception ex)
                {
                    Logger.LogImportantException(ex);
                    throw;
                }
            }

            public Dictionary<string, string> GetOperationStatus(string operationId)
            {
                try
                {
                    return _helperService.GetOperationStatus(operationId);
                }
                catch (Exception ex)
                {
                    Logger.LogImportantException(ex);
                    throw;
                }
            }

            public void SetOperationParameter(string operationId, string key, string value)
            {
                try
                {
                    _helperService.SetOperationParameter(operationId, key, value);
                }
                catch (Exception ex)
                {
                    Logger.LogImportantException(ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Idle helpers keyed by PID. Every access locks on the dictionary object that is current
        /// at that moment.
        /// </summary>
        private class WebAccesHelperProcessPool
        {
            /// <summary>
            /// Keyed by PID, so inserting a process whose PID is already present replaces that
            /// entry instead of adding a second one.
            /// </summary>
            public void InsertProcess(WebAccessHelperProcess process)
            {
                Logger.LogMessage(Logger.LogLevel.Debug, String.Format("WebAccesHelperProcessPool inserting WebAccessHelper.exe with PID={0}", process.PID));
                lock (_helperProcesses)
                {
                    _helperProcesses[process.PID] = process;
                }
            }

            /// <summary>
            /// Removes and returns the helper with the oldest CurrentJobLastActivity, so the helper
            /// idle the longest is reused first. Freshly launched helpers still carry
            /// DateTime.MinValue and are therefore picked before any helper that has run a job.
            /// </summary>
            public WebAccessHelperProcess GetProcess()
            {
                lock (_helperProcesses)
                {
                    // Because the test is a strict "<", the first helper enumerated wins a tie.
                    DateTime bestLastActivity = DateTime.MaxValue;
                    int pid = 0;
                    // Find the helper with the oldest CurrentJobLastActivity
                    foreach( var iter in _helperProcesses)
                    {
                        if( iter.Value.CurrentJobLastActivity < bestLastActivity )
                        {
                            bestLastActivity = iter.Value.CurrentJobLastActivity;
                            pid = iter.Value.PID;
                        }
                    }
                    // PID 0 is the "nothing found" marker, so an empty pool returns null here.
                    if (pid == 0)
                        return null;
                    var process = _helperProcesses[pid];
                    _helperProcesses.Remove(pid);
                    return process;
                }
            }

            /// <summary>
            /// HelperJobComplete compares this count with WebAccessHelperProcessPoolMaxSize to
            /// decide whether a finished helper may rejoin the pool.
            /// </summary>
            public int ProcessCount
            {
                get
                {
                    lock (_helperProcesses)
                    {
                        return _helperProcesses.Count;
                    }
                }
            }

            /// <summary>
            /// Every pooled helper is reported as "Idle". GetAllWebAccessHelperInstances then
            /// appends the busy ones as "Running".
            /// </summary>
            public List<WebAccessHelperInstanceInfo> GetInstances()
            {
                List<WebAccessHelperInstanceInfo> result = new List<WebAccessHelperInstanceInfo>();

                lock (_helperProcesses)
                {
                    foreach (var iter in _helperProcesses)
                    {
                        result.Add(new WebAccessHelperInstanceInfo() { PID = iter.Value.PID, Status = "Idle" });
                    }
                }

                return result;
            }

            public void ExitAllHelpers()
            {
                Dictionary<int, WebAccessHelperProcess> oldHelpers;

                lock (_helperProcesses)
                {
                    // Atomically swap out the old list of helper processes for a new one.  This prevents
                    // deadlocks.
                    oldHelpers = _helperProcesses;
                    _helperProcesses = new Dictionary<int, WebAccessHelperProcess>();
                }

                // ExitHelper can take up to ten seconds for each helper, and running it after the
                // lock is released keeps InsertProcess and GetProcess from waiting on it.
                foreach (var iter in oldHelpers)
                {
                    ExitHelper(iter.Value);
                }
            }

            Dictionary<int, WebAccessHelperProcess> _helperProcesses = new Dictionary<int, WebAccessHelperProcess>();
        }

        /// <summary>
        /// One borrowed helper for one job. The constructor reserves the process by stamping its
        /// activity, counting the job and registering the client. Dispose unregisters the client
        /// and hands the process to HelperJobComplete. Until then the process is in neither the
        /// pool nor any other client.
        /// </summary>
        public class WebAccessHelperJobClient : IDisposable
        {
            public WebAccessHelperProxyWrapper HelperProxy;
            /// <summary>
            /// Raw proxy without the logging wrapper. TrimFailedClients calls GetHelperStatus on it
            /// directly.
            /// </summary>
            public IWebAccessHelperService InternalHelperProxy;
            public WebAccessHelperProcess HelperProcess;

            /// <summary>
            /// Returns 0 once Dispose has cleared HelperProcess.
            /// </summary>
            public int PID
            {
                get
                {
                    if (HelperProcess == null)
                        return 0;
                    return HelperProcess.PID;
                }
            }

            /// <summary>
            /// Random GUID string, generated per client, used as its key in s_runningJobs.
            /// </summary>
            public string JobClientGuid = Guid.NewGuid().ToString();

            public WebAccessHelperJobClient(WebAccessHelperProcess process, IWebAccessHelperService proxy)
            {
                InternalHelperProxy = proxy;
                HelperProxy = new WebAccessHelperProxyWrapper(proxy);
                HelperProcess = process;
                // GetProcess later reads this stamp when it picks the oldest idle helper.
                HelperProcess.CurrentJobLastActivity = DateTime.Now;
                // Counts jobs over the whole life of the process. HelperJobComplete retires the
                // helper once this reaches WebAccessHelperProcessMaxJobCount.
                ++process.JobCount;
                // The client counts toward the concurrency limit from the moment it is
                // constructed.
                s_runningJobs[JobClientGuid] = this;
            }

            public void Dispose()
            {
                WebAccessHelperJobClient outvalue = null;
                // Unregistering first frees the concurrency slot that waiting GetClient calls are
                // polling for.
                s_runningJobs.TryRemove(JobClientGuid, out outvalue);

                if (HelperProcess != null)
                    HelperJobComplete(HelperProcess);
                // Clearing the reference turns a second Dispose into a no-op for the process, so
                // the same helper is not handed to HelperJobComplete twice.
                HelperProcess = null;
            }
        }

        /// <summary>
        /// Bookkeeping for one launched helper, identified later only by PID and endpoint address.
        /// </summary>
        public class WebAccessHelperProcess
        {
            public int PID;
            public string EndpointAddress;
            /// <summary>
            /// Stays MinValue until a job client first uses this process.
            /// </summary>
            public DateTime CurrentJobLastActivity = DateTime.MinValue;
            /// <summary>
            /// Windows job object that caps memory. It is null when
            /// WebAccessHelperProcessMaxMemoryMegabytes is 0, and ExitHelper disposes it.
            /// </summary>
            public Job WindowsJobObject;
            public int JobCount;
        }

        /// <summary>
        /// One row of the snapshot returned by GetAllWebAccessHelperInstances.
        /// </summary>
        public class WebAccessHelperInstanceInfo
        {
            public int PID;
            public string Status;
        }

        #region private methods

        // Tries to ping WebAccessHelper.exe.
        // If successful, pipeProxy is set to the proxy and the method returns true.
        // If unsuccessful, the method returns false and helperException holds an info about the problem.
        static bool PingWebAccessHelper(string endpointAddress, ref IWebAccessHelperService pipeProxy, ref Exception helperException)
        {
            // A new channel factory and channel are built on every call. Success requires
            // GetHelperStatus to return a dictionary whose "Status" entry is exactly "ok". On any
            // other reply the method returns false with helperException left null; on an exception
            // it returns false with the exception set.
            helperException = null;

            Logger.LogMessage(Logger.LogLevel.Debug, "PingWebAccessHelper pinging WebAccessHelper.exe with endpoint=" + endpointAddress);
            try
            {
                ChannelFactory<IWebAccessHelperService> pipeFactory = null;

                // 16777216 bytes is 16 × 1024 × 1024. The pipe binding also gets 30-minute open
                // and send timeouts, while the HTTP binding below sets only the message size and
                // keeps WCF's default timeouts.
                if (s_helperType == WebAccessHelperClientType.NamedPipe)
                {
                    pipeFactory = new ChannelFactory<IWebAccessHelperService>(
                        new NetNamedPipeBinding()
                        {
                            MaxReceivedMessageSize = 16777216, // 16 MB
                            OpenTimeout = new TimeSpan(0, 30, 0), // 30 minutes
                            SendTimeout = new TimeSpan(0, 30, 0) // 30 minutes
                        },
                        new EndpointAddress(endpointAddress));
                }
                else
                {
                    pipeFactory = new ChannelFactory<IWebAccessHelperService>(new BasicHttpBinding()
                    {
                        MaxReceivedMessageSize = 16777216, // 16 MB
                    },
                    new EndpointAddress(endpointAddress));
                }

                // Creating the channel does not contact the helper. The GetHelperStatus call below
                // is the first round trip, so a dead helper shows up as an exception there.
                IWebAccessHelperService proxy = pipeFactory.CreateChannel();

                Dictionary<string, string> status = proxy.GetHelperStatus();

                if (status != null && status.ContainsKey("Status") && status["Status"] == "ok")
                {
                    pipeProxy = proxy;
                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                helperException = ex;
                Logger.LogImportantException(ex);
                return false;
            }
        }

        /// <summary>
        /// Runs InternalInit on a thread-pool thread, so the caller does not wait the two seconds
        /// each launch spends checking for an early exit. The try here covers only queuing the work
        /// item.
        /// </summary>
        public static void InitHelper()
        {
            CallTracer.GetCallTracer().TraceMethod(null);
            try
            {
                ThreadPool.QueueUserWorkItem((unused) =>
                {
                    InternalInit();
                });
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
            }
        }

        // When this method is called, the helper exe is launched
        static bool InternalInit()
        {
            // Launches WebAccessHelperInitialProcessCount helpers (default 1, at least 1) one
            // after another and pools each one that starts. Failed launches are skipped, and the
            // method returns true regardless.
            Logger.LogMessage(Logger.LogLevel.Debug, "Initializing WebAccessHelper.exe");
            var desiredProcessCount = WebServerUtil.GetWebConfigInt("WebAccessHelperInitialProcessCount", 1, 1, Int32.MaxValue);

            for (int i = 0; i < desiredProcessCount; ++i)
            {
                WebAccessHelperProcess process = LaunchHelperProcess();
                if (process != null)
                    s_WebAccessProcessPool.InsertProcess(process);
            }

            return true;
        }

        public static WebAccessHelperJobClient GetClient(ref bool cancel)
        {
            // Default limit 8. The wait loop polls every 100 ms and goes on while the count is
            // greater than the limit; cancel is passed by ref so another thread can set it and end
            // the wait.
            var maxConcurrentJobCount = WebServerUtil.GetWebConfigInt(
                "WebAccessHelperMaxConcurrentJobCount",
                8,
                1, Int32.MaxValue);

            // wait until the number of jobs drops below the limit
            while (s_runningJobs.Count > maxConcurrentJobCount)
            {
                if (cancel)
                    return null;

                Thread.Sleep(100);
            }

            // do not create any more instances since the service is going down
            if (cancel)
                return null;

            // Null when the pool is empty, which falls through to launching a new helper below.
            WebAccessHelperProcess process = s_WebAccessProcessPool.GetProcess();

            IWebAccessHelperService proxy = null;
            if (process != null)
            {
                // Ping only, with no relaunch: null means the helper did not answer "ok", so it is
                // exited instead of being used.
                proxy = GetHelperProxy(process.EndpointAddress, false);
                if (proxy == null)
                {
                    // process is dead, do not return it to the pool
                    ExitHelper(process);
                    process = null;
                    proxy = null;
                }
            }

            // double check to see if the process died in between
            if (cancel)
                return null;

            if (process == null)
            {
                // Fresh launch. Its proxy comes from a single ping without relaunch, like the
                // pooled case.
                process = LaunchHelperProcess();
                // LaunchHelperProcess returns null when launching fails.
                if (process == null)
                    throw new Exception("Error initializing WebAccessHelper.exe");
                proxy = GetHelperProxy(process.EndpointAddress, false);
            }

            // The constructor registers the client in s_runningJobs and increments the process's
            // JobCount.
            return new WebAccessHelperJobClient(process, proxy);
        }

        public static void TrimFailedClients()
        {
            // This method iterates through all the active clients.  It determines if any have been idle  for a long period of time, even during error conditions which we can't resolve easily.  If the client can be identified as having been idle for a long period of time, we are reasonably certain it is hung and we should terminate the process.  This enables us to recover from system resource issues.

            Logger.LogMessage(Logger.LogLevel.Debug, "WebAccessHelperClient TrimFailedClients");
            // Default idle timeout is 120 seconds.
            int idleTimeout = WebServerUtil.GetWebConfigInt("WebAccessHelperJobIdleTimeoutSeconds", 120,int.MinValue, int.MaxValue);

            // can't iterate through a dictionary while we are changing it.  Ignoring copying overhead, the safest bet is to just
            // copy the dictionary and delete clients from it seperately

            foreach (var client in s_runningJobs.Values.ToArray())
            {
                try
                {
                    Process process = null;
                    try
                    {
                        Logger.LogMessage(Logger.LogLevel.Debug, String.Format("WebAccessHelperClient Retrieving Process {0}", client.PID));
                        // GetProcessById throws ArgumentException when no process with that ID is
                        // running. That case and InvalidOperationException are swallowed and leave
                        // process null.
                        process = Process.GetProcessById(client.PID);
                    }
                    catch (ArgumentException)
                    {
                    }
                    catch (InvalidOperationException)
                    {
                    }
                    catch (Exception ex2)
                    {
                        Logger.LogImportantException(ex2);
                    }
                    if (process == null)
                    {
                        // Process is dead, but we are not cleaning it up for some reason.
                        Logger.LogMessage(Logger.LogLevel.Important, String.Format("WebAccessHelper.exe {0} is not running", client.PID));
                        WebAccessHelperClient.WebAccessHelperJobClient outValue;
                        // Only the registry entry is removed. HelperJobComplete is not run, so the
                        // vanished helper never goes back to the pool.
                        s_runningJobs.TryRemove(client.JobClientGuid, out outValue);
                        continue;
                    }

                    // Find out how many seconds each of its active jobs has been idle for.
                    var status = client.InternalHelperProxy.GetHelperStatus();
                    // The helper reports one idle time per active operation as comma-separated
                    // integers. For example, "5,130" with a 120-second timeout kills the helper
                    // because 130 > 120. A missing key leaves the string null and skips the check,
                    // while a non-numeric entry makes int.Parse throw into the outer catch, which
                    // kills the helper.
                    string idleSecondsList = "";
                    status.TryGetValue("OperationLastActivitySeconds", out idleSecondsList);
                    if (!string.IsNullOrEmpty(idleSecondsList))
                    {
                        var list = idleSecondsList.Split(new char[] { ',' }).Select(i => int.Parse(i));
                        foreach (var idleSecond in list)
                        {
                            Logger.LogMessage(Logger.LogLevel.Debug, String.Format("WebAccessHelperClient Found process {0} with a job that has idle seconds = {1}", client.PID, idleSecond));

                            if (idleSecond > idleTimeout)
                            {
                                Logger.LogMessage(Logger.LogLevel.Important, String.Format("Terminating WebAccessHelper.exe {0} with job idle for {1} seconds", client.PID, idleSecond));
                                try
                                {
                                    // Kill is attempted once for every entry over the timeout.
                                    // Attempts after the process is gone are caught and logged.
                                    process.Kill();
                                }
                                catch (Exception ex6)
                                {
                                    Logger.LogImportantException(ex6);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Also reached when GetHelperStatus itself fails, for example over a broken
                    // channel.
                    Logger.LogImportantException(ex);

                    // Some random error occured.  We cannot explicitly track down the process
                    // that caused the problem.  So we will just kill it.
                    try
                    {
                        Logger.LogMessage(Logger.LogLevel.Important, String.Format("Terminating WebAccessHelper.exe {0}", client.PID));
                        Process.GetProcessById(client.PID).Kill();
                    }
                    catch (ArgumentException)
                    {
                    }
                    catch (InvalidOperationException)
                    {
                    }
                    catch (Exception ex5)
                    {
                        Logger.LogImportantException(ex5);
                    }
                }
            }
        }

        // Launches a new instance of WebAccessHelper.exe and returns a port for the opened pipe
        static WebAccessHelperProcess LaunchHelperProcess()
        {
            // Chooses the executable, builds its command line, starts it, makes sure it survives
            // two seconds, optionally memory-limits it and lowers its priority. It returns null
            // when the helper exits early or when any step throws; the exception is logged as
            // critical.
            try
            {
                string pipeName = "WebAccessHelper_" + System.Guid.NewGuid().ToString();
              
                // Named-pipe WCF does not run under Mono: there the helper serves the same contract
                // over HTTP on this machine, at a free port of 127.0.0.1.
                s_helperType = Type.GetType("Mono.Runtime") != null ? WebAccessHelperClientType.Http : WebAccessHelperClientType.NamedPipe;

                string endpointAddress;
                ProcessStartInfo helperStartInfo = new ProcessStartInfo();
                helperStartInfo.CreateNoWindow = true;

                // Finding helper path
                SortedList<DateTime, string> helperPaths = new SortedList<DateTime, string>();

                // Candidates are keyed by last write time, and SortedList.Last() yields the
                // newest. For example, a site bin copy written after the Common Files copy is the
                // one started. If both have the same timestamp, the Common Files entry overwrites
                // the key and wins.
                string deployedPath = WAConfigHelper.GetInstallPath() + @".\Web Files\bin\WebAccessHelper.exe";
                if (!File.Exists(deployedPath))
                {
                    // The site's own bin folder, where the web app's build puts the helper.
                    deployedPath = Path.Combine(WAConfigHelper.GetInstallPath(), "bin", "WebAccessHelper.exe");
                }
                if (File.Exists(deployedPath))
                {
                    FileInfo fInfo = new FileInfo(deployedPath);
                    helperPaths[fInfo.LastWriteTimeUtc] = deployedPath;
                }

                // A 64-bit process looks under Common Program Files, a 32-bit one under Common
                // Program Files (x86).
                if (Environment.Is64BitProcess)
                {
                    deployedPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles, Environment.SpecialFolderOption.DoNotVerify),
                        @"Obnevio\Web Access\WebAccessHelper.exe");
                }
                else
                {
                    deployedPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFilesX86, Environment.SpecialFolderOption.DoNotVerify),
                        @"Obnevio\Web Access\WebAccessHelper.exe");
                }

                if (File.Exists(deployedPath))
                {
                    FileInfo fInfo = new FileInfo(deployedPath);
                    helperPaths[fInfo.LastWriteTimeUtc] = deployedPath;
                }
                if (helperPaths.Count == 0)
                {
                    throw new Exception("Could not find WebAccessHelper.exe");
                }
                deployedPath = helperPaths.Last().Value;
                helperStartInfo.FileName = deployedPath;

                string logDir = StringUtil.ValidateDirectoryPath(Logger.EventLogDirectory);

                if (!Directory.Exists(logDir))
                    Directory.CreateDirectory(logDir);

                string listenUrl = null;
                string args;
                if (s_helperType == WebAccessHelperClientType.Http)
                {
                    // Binding port 0 makes the OS pick a free loopback port. The listener is
                    // stopped at once, and only the number is passed to the helper.
                    System.Net.Sockets.TcpListener portFinder = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
                    portFinder.Start();
                    int port = ((System.Net.IPEndPoint)portFinder.LocalEndpoint).Port;
                    portFinder.Stop();
                    listenUrl = "http://127.0.0.1:" + port + "/";
                    args = "-listenurl " + listenUrl;
                }
                else
                {
                    args = "-pipename " + pipeName;
                }

                // For the pipe transport the full line reads: -pipename WebAccessHelper_<guid>
                // -logdir "<dir>" -parentpid <this pid> -loglevel <n> -logrolloverbytes <n>
                // -operationlimit 4 -persistentstoragemode 0 or 1.
                args += " -logdir \"" + logDir + "\"";
                args += " -parentpid " + Process.GetCurrentProcess().Id;
                args += " -loglevel " + ((int)WAConfigHelper.GetConfiguration().LoggingOptions.EventLogLevel).ToString();
                args += " -logrolloverbytes " + WAConfigHelper.GetConfiguration().LoggingOptions.LogRolloverBytes;

                // Limit the number of concurrent operations in the helper
                int operationLimit = WebServerUtil.GetWebConfigInt("WebAccessHelperConcurrentOperationLimit", 4, 1, Int32.MaxValue);

                args += " -operationlimit " + operationLimit.ToString();

                args += " -persistentstoragemode " + (WebStorageUtil.PersistentStorageMode() ? "1" : "0");
                helperStartInfo.Arguments = args;

                endpointAddress = listenUrl != null ? listenUrl + "WebAccessHelper" : "net.pipe://localhost/" + pipeName + "/" + pipeName;


                // Disposing only releases this local Process object. The helper keeps running and
                // is found again later by PID.
                using (Process helperProcess = Process.Start(helperStartInfo))
                {
                    // Wait for 2 seconds to make sure the process does not fail on start
                    if (helperProcess.WaitForExit(2000))
                    {
                        Logger.LogMessage(Logger.LogLevel.Important, "WebAccessHelper.exe exited prematurely");
                        return null;
                    }

                    // Create Job Object and attach helperProcess to it.  (For additional memory protection)
                    var mbLimit = WebServerUtil.GetWebConfigInt("WebAccessHelperProcessMaxMemoryMegabytes", 0,0, Int32.MaxValue);
                    Job job = null;
                    // The default of 0 means no job object is created and WindowsJobObject stays
                    // null.
                    if (mbLimit > 0)
                    {
                        job = new Job();
                        // For example, 512 MB gives 512 × 1024 × 1024 = 536870912 bytes, passed as
                        // both memory limits.
                        uint bytes = (uint)(mbLimit * 1024 * 1024);
                        job.UpdateMemoryLimit(null, bytes, bytes);
                        job.AddProcess(helperProcess.Id);
                    }

                    helperProcess.PriorityClass = ProcessPriorityClass.BelowNormal;

                    Logger.LogMessage(Logger.LogLevel.Informational, String.Format("LaunchHelperProcess launched WebAccessHelper.exe with PID={0}, endpoint={1}", helperProcess.Id, endpointAddress));

                    return new WebAccessHelperProcess()
                    {
                        PID = helperProcess.Id,
                        EndpointAddress = endpointAddress,
                        WindowsJobObject = job
                    };
                }
            }
            catch (Exception ex)
            {
                Logger.LogCriticalException(ex);
                return null;
            }
        }

        /// <summary>
        /// Decides a finished helper's fate, using the defaults of 32 jobs and a pool size of 2.
        /// After its 32nd job (JobCount 32) it is retired, and a replacement is launched if fewer
        /// than 2 helpers are idle. Below 32 jobs it rejoins the pool if fewer than 2 are idle,
        /// otherwise it is retired. If reading the settings throws, both flags stay false.
        /// </summary>
        static void HelperJobComplete(WebAccessHelperProcess helperProcess)
        {
            if (helperProcess == null)
                return;

            bool exitRequested = false;
            bool replenishRequested = false;

            try
            {
                int maxJobCount = WebServerUtil.GetWebConfigInt("WebAccessHelperProcessMaxJobCount", 32, 1, Int32.MaxValue);
                int helperPoolMaxSize = WebServerUtil.GetWebConfigInt("WebAccessHelperProcessPoolMaxSize", 2, 1, Int32.MaxValue);

                if (helperProcess.JobCount >= maxJobCount)
                {
                    exitRequested = true;

                    // The process is going to exit, so we want to replenish an instance so that we keep the pool full.  However, we do not need to do this to replace this instance.
                    if (s_WebAccessProcessPool.ProcessCount < helperPoolMaxSize)
                        replenishRequested = true;
                }
                else
                {
                    if (s_WebAccessProcessPool.ProcessCount < helperPoolMaxSize)
                    {
                        s_WebAccessProcessPool.InsertProcess(helperProcess);
                    }
                    else
                    {
                        exitRequested = true;
                    }
                }
            }
            catch (Exception ex2)
            {
                Logger.LogImportantException(ex2);
            }

            // Exit and replacement run on pool threads, so the Dispose that called this does not
            // wait through ExitHelper's shutdown loop or the launch's two-second check.
            if (exitRequested)
                ThreadPool.QueueUserWorkItem((unused) =>
                {
                    ExitHelper(helperProcess);
                });

            if (replenishRequested)
                ThreadPool.QueueUserWorkItem((unused) =>
                {
                    try
                    {
                        WebAccessHelperProcess newProcess = LaunchHelperProcess();
                        s_WebAccessProcessPool.InsertProcess(newProcess);
                    }
                    catch (Exception ex)
                    {
                        Logger.LogImportantException(ex);
                    }
                });
        }

        /// <summary>
        /// Exits pooled helpers first, then the helpers held by running jobs, from a snapshot. The
        /// job clients themselves stay registered in s_runningJobs.
        /// </summary>
        public static void ShutdownHelpers()
        {
            s_WebAccessProcessPool.ExitAllHelpers();

            foreach (var client in s_runningJobs.Values.ToArray())
            {
                ExitHelper(client.HelperProcess);
            }
        }

        //***********************************************************************************
        // Helpers
        //***********************************************************************************

        public static bool IsPipeEndedError(Exception ex)
        {
            // Unfortunately, WCF does not differentiate between 'pipe is broken' and 'pipe is busy'.  Both errors are CommunicationExceptions.  However, a 'pipe is broken' error was actually not a CommunicationException earlier.  For some reason, it has become one with .NET 4.0.  However, the error messages are still the same, and so are the error codes.  So, the most robust way to figure out if we should retry this call is to look at the error string.  If the string contains "pipe", we are fairly certain that the connection was broken, because we don't return any other error messages that contain the word "pipe".
            if (ex is CommunicationException)
                return true;
            // Non-CommunicationExceptions are matched on the text " pipe" with a leading space.
            // For example, "The pipe is being closed." becomes "the pipe is being closed." and
            // matches, while a message starting with "Pipe" has no space before the word and does
            // not.
            if (ex.Message.ToLowerInvariant().Contains(" pipe"))
                return true;
            return false;
        }

        static void ExitHelper(WebAccessHelperProcess process)
        {
            try
            {
                // A helper that is still present but not responding is left as it is. A responding
                // one is pinged and asked to Exit, then polled every 50 ms for up to 10000 ms and
                // killed if it is still there.
                Logger.LogMessage(Logger.LogLevel.Debug, String.Format("Closing WebAccessHelper.exe {0}", process.PID));
                bool requestedExit = false;
                try
                {
                    using (Process p = Process.GetProcessById(process.PID))
                    {
                        if (!p.Responding)
                            return;

                        IWebAccessHelperService proxy = GetHelperProxy(process.EndpointAddress, false);
                        if (proxy != null)
                        {
                            proxy.Exit();
                            requestedExit = true;
                        }
                    }
                }
                catch (ArgumentException)
                {
                    // No process with that PID is running, so there is nothing to stop. The
                    // finally block still disposes the job object.
                    return;
                }
                catch (InvalidOperationException)
                {
                    return;
                }
                catch (Exception ex)
                {
                    Logger.LogInformationalException(ex);
                }

                if (requestedExit)
                {
                    var timeout = 10000;
                    // wait up to ten seconds for it to shut down without running the risk of the same port number being used
                    // for other service instances
                    DateTime startTicks = DateTime.Now;
                    while (true)
                    {
                        try
                        {
                            using (Process p = Process.GetProcessById(process.PID))
                            {
                                if (!p.Responding)
                                    break;

                                if (DateTime.Now.Subtract(startTicks).TotalMilliseconds > timeout)
                                {
                                    Logger.LogMessage(Logger.LogLevel.Important, string.Format("Terminating WebAccessHelper.exe {0} because it is not exiting gracefully.", process.PID));
                                    p.Kill();
                                    break;
                                }
                            }
                        }
                        catch (ArgumentException)
                        {
                            break;
                        }
                        catch (InvalidOperationException)
                        {
                            break;
                        }
                        catch (Exception ex)
                        {
                            Logger.LogInformationalException(ex);
                            // If the process cannot be queried for other reasons, polling
                            // continues until the timeout and then gives up without killing it.
                            if (DateTime.Now.Subtract(startTicks).TotalMilliseconds > timeout)
                            {
                                Logger.LogMessage(Logger.LogLevel.Important, string.Format("Abandoning WebAccessHelper.exe {0} because it is not responding.", process.PID));
                                break;
                            }
                        }
                        System.Threading.Thread.Sleep(50);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogInformationalException(ex);
            }
            finally
            {
                try
                {
                    // Being in finally, this runs on the early returns above as well.
                    if (process.WindowsJobObject != null)
                    {
                        process.WindowsJobObject.Dispose();
                    }
                }
                catch (Exception ex2)
                {
                    Logger.LogDebugException(ex2);
                }
            }
            process.WindowsJobObject = null;
        }

        /// <summary>
        /// Returns a proxy that answered "ok", or null. Every call in this class passes false. With
        /// true, a failed ping runs InternalInit synchronously (which launches and pools new
        /// helpers), sleeps 2 s, pings the same endpoint again and throws a transport-specific
        /// message with the last exception's text appended.
        /// </summary>
        static IWebAccessHelperService GetHelperProxy(string endpoint, bool launchIfNotRunning = true)
        {
            IWebAccessHelperService proxy = null;
            Exception helperException = null;

            if (!PingWebAccessHelper(endpoint, ref proxy, ref helperException))
            {
                if (launchIfNotRunning)
                {
                    InternalInit();
                    System.Threading.Thread.Sleep(2000);

                    if (!PingWebAccessHelper(endpoint, ref proxy, ref helperException))
                    {
                        string errorMsg;
                        if (s_helperType == WebAccessHelperClientType.NamedPipe)
                        {
                            errorMsg = "Error initializing WebAccessHelper.exe";
                        }
                        else
                        {
                            errorMsg = "Error connecting to " + endpoint;
                        }

                        if (helperException != null)
                        {
                            errorMsg += ": " + helperException.Message;
                        }

                        throw new Exception(errorMsg);
                    }
                }
            }

            return proxy;
        }

        public static List<WebAccessHelperInstanceInfo> GetAllWebAccessHelperInstances()
        {
            List<WebAccessHelperInstanceInfo> result = s_WebAccessProcessPool.GetInstances();

            // Busy helpers are reported as "Running". A client whose Dispose has already cleared
            // its process appears with PID 0.
            foreach (var iter in s_runningJobs)
            {
                result.Add(new WebAccessHelperInstanceInfo() { PID = iter.Value.PID, Status = "Running" });
            }

            return result;
        }

        #endregion private methods
    }
}
