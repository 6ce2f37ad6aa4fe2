/*
 * Runs a helper process that hosts a WCF service, either on a named pipe or at an HTTP URL, and
 * keeps it open until told to exit or until its parent process ends. Launch parses command-line
 * flags, sets up logging, the worker limit and the Office converter helper, and checks that the
 * parent is alive in pipe mode. Run opens the host and loops on WaitForExit in 30-second slices,
 * trimming old operations on each timeout. On exit it sets g_exit and waits up to 20 seconds for
 * running workers before closing the host. The public static fields hold this state for other code
 * to read or signal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Diagnostics;
using System.Security.Permissions;
using System.ServiceModel;
using System.Threading;
using OfficePdfConverter;
using Microsoft.Win32.SafeHandles;

namespace WebAccessHelper
{
    public class Program
    {
        /// <summary>
        /// Exceptions escaping Launch are printed to the console only.
        /// </summary>
        static void Main(string[] args)
        {
            try
            {
                Launch(args);
            }
            catch (Exception e)
            {
                Console.Write(e.Message);
            }
        }

        private static void Launch(string[] args)
        {
            try
            {
                // This first initialization happens before any argument is read; the second call,
                // after parsing, applies the parsed settings.
                Logger.InitLogger(-1, -1, "", 0, false);
                int loglevel = 1;
                int consoleLevel = 1;
                string logDir = "";
                // Defaults: log rollover at 1048576 bytes (1 MiB) and 4 concurrent operations.
                int logFileSize = 1048576;
                int operationLimit = 4;
                bool persistentStorageMode = false;

                // Each flag takes the following argument as its value, so the loop stops one short
                // of the end and a flag given as the last argument is ignored; z++ skips the
                // consumed value.
                for (int z = 0; z < args.Length - 1; z++)
                {
                    if (args[z] == "-pipename")
                    {
                        g_pipeName = args[z + 1];
                        z++;
                    }
                    if (args[z] == "-listenurl")
                    {
                        g_listenUrl = args[z + 1];
                        z++;
                    }
                    if (args[z] == "-logdir")
                    {
                        logDir = args[z + 1];
                        z++;
                    }
                    if (args[z] == "-parentpid")
                    {
                        // A non-numeric PID leaves g_parentPid at 0, which pipe mode then rejects
                        // below.
                        int.TryParse(args[z + 1], out Program.g_parentPid);
                        z++;
                    }
                    if (args[z] == "-loglevel")
                    {
                        loglevel = int.Parse(args[z + 1]);
                        z++;
                    }
                    if (args[z] == "-logrolloverbytes")
                    {
                        logFileSize = int.Parse(args[z + 1]);
                        z++;
                    }
                    if (args[z] == "-consolelevel")
                    {
                        consoleLevel = int.Parse(args[z + 1]);
                        z++;
                    }
                    if (args[z] == "-operationlimit")
                    {
                        operationLimit = int.Parse(args[z + 1]);
                        z++;
                    }
                    if (args[z] == "-persistentstoragemode")
                    {
                        persistentStorageMode = args[z + 1] == "1";
                    }
                }

                // init logger
                Logger.InitLogger(loglevel, consoleLevel, logDir, logFileSize, persistentStorageMode);
                // init worker operation
                WorkerOperation.Initialize(operationLimit);

                // Setup errors here, including int.Parse failures above, are logged and printed,
                // and Launch returns without starting the service.
                if (string.IsNullOrEmpty(g_pipeName) && string.IsNullOrEmpty(g_listenUrl))
                    throw new Exception("Pipe name and listen url not specified");
                
                // Pipe mode requires a living parent process, whose exit later stops the service;
                // HTTP mode has no such check.
                if (!string.IsNullOrEmpty(g_pipeName))
                {
                    if (g_parentPid <= 0)
                        throw new Exception("Parent PID not specified");

                    if (!IsProcessRunning(g_parentPid))
                        throw new Exception("Parent PID not running");
                }

                // The converter helper receives the same log settings and operation limit as this
                // process.
                OfficePdfConverter.OfficePdfConverterClient.LogSettings logSettings = new OfficePdfConverter.OfficePdfConverterClient.LogSettings()
                {
                    LogFileDirectory = logDir,
                    LogLevel = (OfficePdfConverter.Logger.LogLevel)loglevel,
                    LogRolloverBytes = logFileSize,
                    PersistentStorageMode = persistentStorageMode
                };

                // init the co-worker
                OfficePdfConverter.OfficePdfConverterClient.InitHelper(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "OfficePdfConverter.exe"), logSettings, operationLimit);
            }
            catch (Exception e)
            {
                Logger.Log(e, Logger.LogLevel.Critical);
                Console.WriteLine(e.Message);
                return;
            }


            Logger.Log("Starting", Logger.LogLevel.Informational);

            try
            {
                Run();
            }
            catch (Exception e)
            {
                Logger.Log(e, Logger.LogLevel.Critical);
                Console.WriteLine(e);
            }

            Logger.Log("Exiting", Logger.LogLevel.Informational);


            // Runs once Run has returned, after the wait loop no longer uses the event.
            g_exitEvent.Close();
        }

        /// <summary>
        /// Check if a process is running by PID.
        /// </summary>
        /// <param name="pid">PID to check</param>
        /// <returns>true if PID is valid and running, false otherwise</returns>
        static bool IsProcessRunning(int pid)
        {
            try
            {
                // GetProcessById throws ArgumentException when no process has that id; that case
                // means not running.
                using (Process p = Process.GetProcessById(pid))
                {
                    return true;
                }
            }
            catch (Exception e)
            {
                if (e is System.ArgumentException)
                {
                    return false;
                }
                // Any other failure is rethrown rather than treated as "not running".
                throw;
            }
        }
        /// <summary>
        /// Wait, blocking the current thread, until an exit signal is received or timeout.
        /// </summary>
        static int WaitForExit()
        {
            SafeWaitHandle swh = null;
            ManualResetEvent mre = null;
            Process p = null;
            try
            {
                // Index 0 of the WaitAny result is the exit event and index 1, when present, is
                // the parent process.
                List<WaitHandle> waitHandles = new List<WaitHandle>();
                waitHandles.Add((WaitHandle)Program.g_exitEvent);

                if (Program.g_parentPid > 0)
                {
                    // Add exit listener for parent process.
                    p = Process.GetProcessById(Program.g_parentPid);

                    // The process handle is wrapped with ownsHandle false, so disposing swh and
                    // mre leaves the handle owned by p; the event then becomes signaled when the
                    // parent exits.
                    swh = new SafeWaitHandle(p.Handle, false);
                    mre = new ManualResetEvent(false);
                    mre.SafeWaitHandle = swh;

                    waitHandles.Add(mre);
                }

                // WaitAny returns the index of the signaled handle, or WaitHandle.WaitTimeout
                // (258) after 30000 ms.
                return WaitHandle.WaitAny(waitHandles.ToArray(), 30000);
            }
            finally
            {
                // Cleanup allocated resources.
                if (swh != null)
                    swh.Dispose();
                if (mre != null)
                    mre.Dispose();
                if (p != null)
                    p.Dispose();
            }
        }


        /// <summary>
        /// Sets up the WCF service host and waits for calls.
        /// </summary>
        static void Run()
        {
            ServiceHost host = null;
            try
            {
                if (!string.IsNullOrEmpty(g_pipeName))
                {
                    // A pipe name takes precedence over a listen URL when both are given.
                    host = new System.ServiceModel.ServiceHost(typeof(WebAccessHelperService),
                    new Uri("net.pipe://localhost/" + g_pipeName));
                    NetNamedPipeBinding pipeBinding = new NetNamedPipeBinding();
                    // 16 * 1024 * 1024 = 16,777,216 bytes is the largest message the endpoint
                    // accepts.
                    pipeBinding.MaxReceivedMessageSize = 16 * 1024 * 1024; // 16 MB
                    host.AddServiceEndpoint(typeof(IWebAccessHelperService), pipeBinding, g_pipeName);
                }
                else
                {
                    host = new System.ServiceModel.ServiceHost(typeof(WebAccessHelperService),
                    new Uri(g_listenUrl));
                    BasicHttpBinding httpBinding = new BasicHttpBinding();
                    httpBinding.MaxReceivedMessageSize = 16 * 1024 * 1024; // 16 MB
                    // The HTTP endpoint sits under the listen URL at the relative path
                    // "WebAccessHelper".
                    host.AddServiceEndpoint(typeof(IWebAccessHelperService), httpBinding, "WebAccessHelper");
                }

                // Opening fails if it takes longer than 30 seconds; the outer catch logs this and
                // the finally disposes the host.
                host.Open(new TimeSpan(0, 0, 30));

                var sb = new StringBuilder();
                sb.Append("Service started. Available in following endpoints:");
                foreach (var ep in host.Description.Endpoints)
                {
                    sb.Append("\r\n");
                    sb.Append(ep.ListenUri.AbsoluteUri);
                }
                Logger.Log(sb.ToString(), Logger.LogLevel.Informational);

                bool exitProcess = false, exitRequested = false;
                try
                {
                    while (!exitProcess && !exitRequested)
                    {
                        int idx = WaitForExit();

                        // 258 is the WaitAny timeout value, so trimming happens about every 30
                        // seconds while idle.
                        if (idx == 258)
                        {
                            // WaitHandle.Timeout, every 30 seconds... Trim old operations from memory.
                            WebAccessHelperService.TrimOldOperations();
                        }
                        else if (idx == 0)
                        { 
                            // Exit received
                            exitRequested = true;
                            Logger.Log("Exiting because Exit() was called", Logger.LogLevel.Informational);
                        }
                        else if (idx == 1)
                        {
                            // Parent PID exited.
                            exitProcess = true;
                            Logger.Log("Exiting because parent process exited", Logger.LogLevel.Informational);
                        }
                    }
                }
                catch (Exception e)
                {
                    // An ArgumentException, as from GetProcessById once the parent is gone, ends
                    // the loop without logging; shutdown then proceeds as normal.
                    if (!(e is System.ArgumentException))
                    {
                        Logger.Log(e, Logger.LogLevel.Critical);
                    }
                }

                // Set before draining workers, as a public flag that other code can read to learn
                // that shutdown has begun.
                g_exit = true;

                DateTime startWait = DateTime.Now;
                // Waits at most about 20 seconds for running workers to finish, checking the count
                // each time the completion event fires or every 100 ms.
                if (WorkerOperation.g_runningWorkerCount > 0)
                {
                    Logger.Log(WorkerOperation.g_runningWorkerCount.ToString() + " workers running, waiting for them to exit...", Logger.LogLevel.Debug);
                    while (true)
                    {
                        if (WorkerOperation.g_runningWorkerCount == 0)
                            break;

                        if (DateTime.Now.Subtract(startWait).TotalSeconds > 20)
                        {
                            Logger.Log(WorkerOperation.g_runningWorkerCount.ToString() + " workers still not exited, forcing quit.", Logger.LogLevel.Debug);
                            break;
                        }
                        g_workerCompletedEvent.WaitOne(100/*ms*/);
                    }
                }

                // After a normal close, host is cleared so the finally block does not dispose it
                // again; the finally only disposes a host left by an exception.
                host.Close(new TimeSpan(0, 0, 1));
                host = null;

                Logger.Log("Program.Run() Exiting", Logger.LogLevel.Debug);
            }
            catch (Exception e)
            {
                Logger.Log(e, Logger.LogLevel.Critical);
            }
            finally
            {
                if (host != null)
                    ((IDisposable)host).Dispose();
            }
        }

        /// <summary>
        /// Becomes true once the wait loop has ended and shutdown has started.
        /// </summary>
        public static bool g_exit = false;

        public static string g_pipeName = string.Empty;

        public static string g_listenUrl = string.Empty;

        /// <summary>
        /// Zero means no parent process was given; WaitForExit then waits only on the exit event.
        /// </summary>
        public static int g_parentPid = 0;

        /// <summary>
        /// Signaling this event makes WaitForExit return 0 and ends Run's loop.
        /// </summary>
        public static ManualResetEvent g_exitEvent = new ManualResetEvent(false);

        /// <summary>
        /// Auto-reset event that wakes the shutdown loop early when workers finish.
        /// </summary>
        public static AutoResetEvent g_workerCompletedEvent = new AutoResetEvent(false);

    }
}
