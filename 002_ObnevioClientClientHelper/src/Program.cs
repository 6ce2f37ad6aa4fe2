/*
 * Runs a helper process that serves commands from a parent over a named pipe until it is told to
 * stop. Launch parses command-line flags, sets up logging and the worker limit, and refuses to run
 * without a pipe name and a live parent PID. Run starts the pipe server on a background task, then
 * waits in 30-second slices on an exit event and the parent process, and also stops after five
 * idle minutes with no running workers. The server and the main loop share g_exit, g_exitEvent and
 * g_lastActivity. On shutdown, g_exit is set and running workers are cancelled and given up to 20
 * seconds to finish.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Reflection;
using System.IO.Pipes;
using System.Diagnostics;
using Microsoft.Win32.SafeHandles;

namespace Obnevio.Client.ClientHelper
{
    class Program
    {
        /// <summary>
        /// Set when the helper is shutting down; worker callbacks, such as the PDF import's
        /// progress callback, poll it and cancel their work.
        /// </summary>
        public static bool g_exit = false;
        public static string g_pipeName = String.Empty;
        public static int g_parentPid = 0;
        /// <summary>
        /// Signalled by the pipe server when its loop ends, and always at index 0 in WaitForExit's
        /// wait list.
        /// </summary>
        public static ManualResetEvent g_exitEvent = new ManualResetEvent(false);
        /// <summary>
        /// Run waits on this in 100 ms slices while draining workers, so a signal lets it check the
        /// running count again sooner.
        /// </summary>
        public static AutoResetEvent g_workerCompletedEvent = new AutoResetEvent(false);
        public static string g_language = "en";
        /// <summary>
        /// Time of the last pipe command. The server task writes it and the idle check reads it,
        /// both under g_lastActivityLock.
        /// </summary>
        public static DateTime g_lastActivity = DateTime.Now;
        public static Object g_lastActivityLock = new Object();
        static string productVersion = null;

        /// <summary>
        /// Catches anything that escapes Launch and writes only its message to the console.
        /// </summary>
        static void Main(string[] args)
        {
            try
            {
                Launch(args);
            }
            catch (Exception ex)
            {
                Console.Write(ex.Message);
            }
        }

        /// <summary>
        /// Parses flags, checks the parent, then runs until shutdown. A bad argument or a missing
        /// parent is logged as critical and returns before the server is started.
        /// </summary>
        static void Launch(string[] args)
        {
            int logLevel = 1;
            int consoleLevel = 1;
            string logDir = "";
            int logRolloverBytes = 1048576;
            int operationLimit = 4;
            try
            {
                // The logger is started before parsing so the catch below can log argument errors,
                // then started again with the parsed settings.
                Logger.InitLogger(-1, -1, "", 0);

                // Stopping one short of the end guarantees args[i + 1] exists for a flag found at
                // i, so a flag in the last position is ignored. Each matched flag consumes its
                // value with i++, and the checks are separate ifs, so after a match the value
                // itself is compared against the remaining flag names.
                for (int i = 0; i < args.Length - 1; i++)
                {
                    if (args[i] == "-pipename")
                    {
                        g_pipeName = args[i + 1];
                        i++;
                    }
                    if (args[i] == "-logdir")
                    {
                        logDir = args[i + 1];
                        i++;
                    }
                    if (args[i] == "-parentpid")
                    {
                        // A non-numeric PID makes TryParse leave g_parentPid at 0, which the
                        // positive-PID check below rejects.
                        Int32.TryParse(args[i + 1], out g_parentPid);
                        i++;
                    }
                    if (args[i] == "-loglevel")
                    {
                        // Int32.Parse throws on a non-numeric value; the exception lands in the
                        // catch and stops startup.
                        logLevel = Int32.Parse(args[i + 1]);
                        i++;
                    }
                    if (args[i] == "-logrolloverbytes")
                    {
                        logRolloverBytes = Int32.Parse(args[i + 1]);
                        i++;
                    }
                    if (args[i] == "-consolelevel")
                    {
                        consoleLevel = Int32.Parse(args[i + 1]);
                        i++;
                    }
                    if (args[i] == "-operationlimit")
                    {
                        operationLimit = Int32.Parse(args[i + 1]);
                        i++;
                    }
                    if (args[i] == "-lang")
                    {
                        g_language = args[i + 1];
                        i++;
                    }
                }

                Logger.InitLogger(logLevel, consoleLevel, logDir, logRolloverBytes);
                WorkerOperation.Initialize(operationLimit);

                // Startup requires a pipe name, a positive parent PID and a parent process that is
                // running.
                if (String.IsNullOrEmpty(g_pipeName))
                {
                    throw new Exception("Pipe name not specified");
                }

                if ((!String.IsNullOrEmpty(g_pipeName)) && (g_parentPid <= 0))
                {
                    throw new Exception("Parent PID not specified");
                }

                if ((!String.IsNullOrEmpty(g_pipeName)) && (!IsProcessRunning(g_parentPid)))
                {
                    throw new Exception("Parent PID not running");
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex, Logger.LogLevel.Critical);
                Console.WriteLine(ex.Message);
                return;
            }

            Logger.Log("Starting", Logger.LogLevel.Important);

            try
            {
                Run();
            }
            catch (Exception ex)
            {
                Logger.Log(ex, Logger.LogLevel.Critical);
                Console.WriteLine(ex);
            }
            Logger.Log("Exiting", Logger.LogLevel.Important);
            g_exitEvent.Close();
        }

        /// <summary>
        /// Process.GetProcessById throws ArgumentException when no process has that ID, which this
        /// reports as not running; any other exception propagates.
        /// </summary>
        static bool IsProcessRunning(int pid)
        {
            try
            {
                using (Process process = Process.GetProcessById(pid))
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                if (ex is ArgumentException)
                {
                    return false;
                }
                else
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Waits up to 30 seconds and returns the index of the handle that fired: 0 for
        /// g_exitEvent, 1 for the parent process exiting, or WaitHandle.WaitTimeout. The handles
        /// are built again and disposed on every call.
        /// </summary>
        static int WaitForExit()
        {
            SafeWaitHandle parentSafeHandle = null;
            ManualResetEvent parentMrse = null;
            Process parentProcess = null;

            try
            {
                List<WaitHandle> waitHandles = new List<WaitHandle>();
                waitHandles.Add(g_exitEvent);
                if (g_parentPid > 0)
                {
                    // If the parent has already exited, GetProcessById throws ArgumentException,
                    // and Run treats that as a quiet reason to stop.
                    parentProcess = Process.GetProcessById(g_parentPid);
                    // A process handle becomes signalled when the process exits, so it can be
                    // waited on like an event. It is wrapped with ownsHandle false, so disposing
                    // the wrapper does not close it, and the Process object, disposed last,
                    // releases it.
                    parentSafeHandle = new SafeWaitHandle(parentProcess.Handle, false);
                    parentMrse = new ManualResetEvent(false);
                    parentMrse.SafeWaitHandle = parentSafeHandle;
                    waitHandles.Add(parentMrse);
                }

                return WaitHandle.WaitAny(waitHandles.ToArray(), 30 * 1000);
            }
            finally
            {
                if (parentSafeHandle != null)
                {
                    parentSafeHandle.Dispose();
                }
                if (parentMrse != null)
                {
                    parentMrse.Dispose();
                }
                if (parentProcess != null)
                {
                    parentProcess.Dispose();
                }
            }
        }

        /// <summary>
        /// Starts the pipe server and loops until the exit event fires, the parent exits or the
        /// helper idles out, then sets g_exit and drains running workers.
        /// </summary>
        static void Run()
        {
            try
            {
                StartServer();
                Logger.Log("Service started. Listening on pipe " + g_pipeName, Logger.LogLevel.Informational);

                bool parentExited = false;
                bool exitCalled = false;
                bool idleTimeout = false;

                try
                {
                    while ((!parentExited) && (!exitCalled) && (!idleTimeout))
                    {
                        // Each timeout also acts as a housekeeping tick: old operations are
                        // trimmed, and the idle time is checked when no worker is running. Because
                        // the check runs only on timeouts, an idle exit comes up to 30 seconds
                        // after the five-minute mark. For example, with no workers and a last
                        // command 5 minutes 10 seconds ago, the loop ends on that tick.
                        int idx = WaitForExit();
                        if (idx == WaitHandle.WaitTimeout)
                        {
                            ClientHelperService.TrimOldOperations();
                            if (WorkerOperation.g_runningWorkerCount == 0)
                            {
                                lock (g_lastActivityLock)
                                {
                                    if (DateTime.Now.Subtract(g_lastActivity).TotalMinutes > 5)
                                    {
                                        idleTimeout = true;
                                    }
                                }

                                if (idleTimeout)
                                {
                                    Logger.Log("Exiting because idle timeout reached", Logger.LogLevel.Informational);
                                }
                            }
                        }
                        else if (idx == 0)
                        {
                            // g_exitEvent
                            exitCalled = true;
                            Logger.Log("Exiting because Exit() was called", Logger.LogLevel.Informational);
                        }
                        else if (idx == 1)
                        {
                            // parentHandle;
                            parentExited = true;
                            Logger.Log("Exiting because parent process exited", Logger.LogLevel.Informational);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // An ArgumentException here means the parent vanished before WaitForExit could
                    // open it, so the loop ends without a critical log entry.
                    if (!(ex is ArgumentException))
                    {
                        Logger.Log(ex, Logger.LogLevel.Critical);
                    }
                }

                // Setting this before the cancel lets worker progress callbacks see shutdown
                // alongside the cancel request.
                g_exit = true;

                DateTime workerAbortStart = DateTime.Now;
                if (WorkerOperation.g_runningWorkerCount > 0)
                {
                    // Cancellation is requested with a null ID instead of a specific operation.
                    // The loop then polls the running count until it reaches zero or 20 seconds
                    // pass, after which the helper exits with workers still counted as running.
                    ClientHelperService.CancelOperation(null);
                    Logger.Log(WorkerOperation.g_runningWorkerCount.ToString() + " workers running, waiting for them to exit...", Logger.LogLevel.Debug);
                    while (true)
                    {
                        if (WorkerOperation.g_runningWorkerCount == 0)
                        {
                            break;
                        }
                        if (DateTime.Now.Subtract(workerAbortStart).TotalSeconds > 20)
                        {
                            Logger.Log(WorkerOperation.g_runningWorkerCount.ToString() + " workers still not exited, forcing quit.", Logger.LogLevel.Debug);
                            break;
                        }
                        g_workerCompletedEvent.WaitOne(100);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex, Logger.LogLevel.Critical);
            }
        }

        /// <summary>
        /// Matches substrings case-insensitively, so keys such as UserPassword and OwnerPassword
        /// are masked in console output; a null key is treated as not sensitive.
        /// </summary>
        static bool IsSensitiveOption(string key)
        {
            return key != null &&
                (key.IndexOf("Password", StringComparison.OrdinalIgnoreCase) >= 0 ||
                 key.IndexOf("SerializedConnection", StringComparison.OrdinalIgnoreCase) >= 0 ||
                 key.IndexOf("LockToken", StringComparison.OrdinalIgnoreCase) >= 0);
        }

        /// <summary>
        /// Serves a single pipe client on a background task. Each request is a command string, a
        /// count string, then that many key and value strings; each reply is the result count
        /// followed by key and value pairs. Whether the loop ends by Exit or by any exception, the
        /// task then sets g_exit and signals g_exitEvent, so Run shuts the helper down.
        /// </summary>
        static void StartServer()
        {
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                NamedPipeServerStream pipeServer = new NamedPipeServerStream(Program.g_pipeName);
                pipeServer.WaitForConnection();

                try
                {
                    StreamString ss = new StreamString(pipeServer);

                    bool exit = false;
                    while (!exit)
                    {
                        string command = ss.ReadString();
                        Int32 itemCount = 0;
                        // A count that does not parse means the stream is out of step, so the
                        // server stops instead of guessing.
                        if (!Int32.TryParse(ss.ReadString(), out itemCount))
                        {
                            throw new Exception("Invalid stream state");
                        }

                        System.Console.WriteLine("Command: " + command);

                        // Every command, including status polls, resets the idle timer.
                        lock (g_lastActivityLock)
                        {
                            g_lastActivity = DateTime.Now;
                        }

                        Dictionary<string, string> options = new Dictionary<string, string>();
                        for (int i = 0; i < itemCount; i++)
                        {
                            string key = ss.ReadString();
                            string value = ss.ReadString();
                            // A repeated key keeps its last value.
                            options[key] = value;

                            // Don't print too much stuff to the console or the file encrypt op will slow down
                            if (i < 100)
                            {
                                System.Console.WriteLine("\t" + key + ": " + (IsSensitiveOption(key) ? "********" : value));
                            }
                        }

                        Dictionary<string, string> result = new Dictionary<string, string>();
                        if (command == "GetHelperStatus")
                        {
                            result = ClientHelperService.GetHelperStatus();
                        }
                        else if (command == "BeginOperation")
                        {
                            string opName = "";
                            // A missing required option throws, which ends the server loop and so
                            // the whole helper, not just this request.
                            if (!options.TryGetValue("OperationName", out opName))
                            {
                                throw new Exception("No operation name specified");
                            }
                            result = ClientHelperService.BeginOperation(opName, options);
                        }
                        else if (command == "GetStatus")
                        {
                            string opId = "";
                            if (!options.TryGetValue("OperationID", out opId))
                            {
                                throw new Exception("No operation ID specified");
                            }
                            result= ClientHelperService.GetOperationStatus(opId);
                        }
                        else if (command == "Cancel")
                        {
                            string opId = "";
                            if (!options.TryGetValue("OperationID", out opId))
                            {
                                throw new Exception("No operation ID specified");
                            }
                            // Cancel leaves result empty, so the reply is just a count of 0.
                            ClientHelperService.CancelOperation(opId);
                        }
                        else if (command == "Exit")
                        {
                            // Exit still receives an empty reply before the loop ends.
                            exit = true;
                        }
                        else
                        {
                            throw new Exception("Invalid command name '" + command + "'");
                        }

                        ss.WriteString(result.Count.ToString());
                        foreach (string key in result.Keys)
                        {
                            ss.WriteString(key);
                            ss.WriteString(result[key]);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Log(ex, Logger.LogLevel.Critical);
                }
                // Reached after Exit or after any exception in the loop.
                Program.g_exit = true;
                Program.g_exitEvent.Set();
            });
        }
    }
}
