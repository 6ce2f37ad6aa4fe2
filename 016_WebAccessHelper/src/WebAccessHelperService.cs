/*
 * Serves the contract as one shared WCF instance that starts background operations and tracks them
 * in a static concurrent map keyed by a fresh GUID. BeginOperation picks a WorkerOperation
 * subclass by name, launches it and only then registers it. The status, cancel and parameter calls
 * look the worker up by ID; an unknown ID either does nothing or returns an error map.
 * GetHelperStatus reports liveness, version and activity ages of running workers. Exit sets the
 * shared Program exit flag and event, and TrimOldOperations drops workers that finished more than
 * two minutes ago.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Linq;
using System.Collections.Concurrent;
using OfficePdfConverter;
using System.Diagnostics;
using System.Reflection;

namespace WebAccessHelper
{
    /// <summary>
    /// InstanceContextMode.Single makes one object serve every call, possibly concurrently, so all
    /// per-operation state is kept in the static concurrent map.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = System.ServiceModel.InstanceContextMode.Single, IncludeExceptionDetailInFaults=true)]
    public class WebAccessHelperService : IWebAccessHelperService
    {
        public WebAccessHelperService()
        {
        }

        /// <summary>
        /// Entries are added only after LaunchWorker returns, so a worker may already be running
        /// before its ID appears here.
        /// </summary>
        static public ConcurrentDictionary<String, WorkerOperation> g_workerThreads
            = new ConcurrentDictionary<string, WorkerOperation>();
        /// <summary>
        /// Filled on the first GetHelperStatus call and reused by every later call.
        /// </summary>
        static private String productVersion = null;

        // This method gets called by the Web Access server to check whether the helper service is alive.
        public Dictionary<String, String> GetHelperStatus()
        {
            Dictionary<String, String> statusKeyValues = new Dictionary<String, String>();
            // Once Exit has set Program.g_exit, this reports "exiting", and InternalBeginOperation
            // refuses new work in the same state.
            if (Program.g_exit)
                statusKeyValues["Status"] = "exiting";
            else
                statusKeyValues["Status"] = "ok";
            if (productVersion == null)
            {
                productVersion = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;
            }
            statusKeyValues["Version"] = productVersion;
            // Lists every registered ID, finished but untrimmed ones included, so two workers give
            // "id1,id2".
            statusKeyValues["Operations"] = String.Join(",", g_workerThreads.Keys.ToArray());
            // Only Running workers are timed, so the two age lists can be shorter than Operations
            // and do not line up with it by position, though they line up with each other.
            List<WorkerOperation> liveWorkers = g_workerThreads.Values.Where(op => op.GetWorkerState() == WorkerOperation.WorkerState.Running).ToList();
            // Ages are truncated to whole seconds: a worker last updated 90.7 seconds ago gives
            // "90".
            statusKeyValues["OperationLastActivitySeconds"] = String.Join(",", (from op in liveWorkers
                                                                               select ((int)DateTime.Now.Subtract(op.GetLastUpdateTime()).TotalSeconds).ToString()
                                                                                ).ToArray()
            );
            statusKeyValues["OperationTotalAgeSeconds"] = String.Join(",", (from op in liveWorkers
                                                                            select ((int)DateTime.Now.Subtract(op.GetStartTime()).TotalSeconds).ToString()
                                                                                ).ToArray()
            );

            Logger.Log("WebAccessHelperService.GetHelperStatus returning", statusKeyValues, Logger.LogLevel.Informational);
            return statusKeyValues;
        }

        public Dictionary<String, String> BeginOperation(String name, Dictionary<String, String> options)
        {
            // The keys are copied first because assigning into the dictionary while enumerating
            // its live Keys collection would throw; null values become "" before logging and
            // option parsing.
            foreach (string key in options.Keys.ToArray())
            {
                if (options[key] == null)
                    options[key] = "";
            }
            Logger.Log("WebAccessHelperService.BeginOperation("+name+") called with", options, Logger.LogLevel.Informational);

            Dictionary<String, String> retVal = InternalBeginOperation(name, options);

            Logger.Log("WebAccessHelperService.BeginOperation(" + name + ") returning", retVal, Logger.LogLevel.Informational);
            return retVal;
        }
        /// <summary>
        /// Returns a map with either OperationID or ErrorMessage; an exception, including one for
        /// an unknown name, is caught and reported as ErrorMessage.
        /// </summary>
        private Dictionary<String, String> InternalBeginOperation(String name, Dictionary<String, String> options)
        {
            Dictionary<String, String> returnValue = new Dictionary<String, String>();

            if (Program.g_exit)
            {
                returnValue["ErrorMessage"] = "Worker is exiting";
                return returnValue;
            }
            try
            {
                // Assign an operation ID
                String operationId = Guid.NewGuid().ToString();

                // Tracing is set up per operation when a ratracedir option is present; otherwise
                // it is initialized with an empty directory and no ID.
                if (options.ContainsKey("ratracedir"))
                {
                    Logger.InitializeRATracing(options["ratracedir"], operationId);
                }
                else
                {
                    Logger.InitializeRATracing("", null);
                }

                if (name == "GeneratePages")
                {
                    // LaunchWorker blocks until the pool thread has started; its false return is
                    // not checked, so the operation is still registered and its status carries the
                    // message that LaunchWorker set.
                    var op = new GeneratePagesWorkerOperation(operationId);
                    op.LaunchWorker(options);
                    g_workerThreads[operationId] = op;

                    returnValue["OperationID"] = operationId;
                }
                else if (name == "ExportPdf")
                {
                    var op = new ExportPdfWorkerOperation(operationId);
                    op.LaunchWorker(options);
                    g_workerThreads[operationId] = op;

                    returnValue["OperationID"] = operationId;
                }
                else if (name == "BatchExportPdf")
                {
                    var op = new BatchExportPdfWorkerOperation(operationId);
                    op.LaunchWorker(options);
                    g_workerThreads[operationId] = op;

                    returnValue["OperationID"] = operationId;
                }
                else
                {
                    // Caught just below and returned to the caller as ErrorMessage.
                    throw new Exception(string.Format("Unrecognized operation type '{0}' (WebAccessHelper.exe is probably out of date)", name));
                }
            }
            catch (Exception ex)
            {
                returnValue["ErrorMessage"] = ex.Message;
                Logger.Log(ex, Logger.LogLevel.Critical);
            }

            return returnValue;
        }
        public Dictionary<String, String> GetOperationStatus(String operationId)
        {
            Dictionary<String, String> ret = InternalGetOperationStatus(operationId);
            // A null result means the ID is not in the map, either never issued or already
            // trimmed.
            if (ret == null)
            {
                ret = new Dictionary<string, string>() { { "ErrorMessage", "Unknown operation ID" } };
            }
            Logger.Log("WebAccessHelperService.GetOperationStatus " + operationId + " returning", ret, Logger.LogLevel.Debug);
            return ret;
        }
        private Dictionary<String, String> InternalGetOperationStatus(String operationId)
        {
            WorkerOperation workerOp;
            if (!g_workerThreads.TryGetValue(operationId, out workerOp))
            {
                return null;
            }

            // Returns the worker's current status dictionary itself rather than a copy.
            return workerOp.GetStatus();
        }
        public void CancelOperation(String operationId)
        {
            Logger.Log("WebAccessHelperService.CancelOperation " + operationId, Logger.LogLevel.Informational);
            try
            {
                WorkerOperation worker;
                // Unknown IDs are ignored; Cancel only sets a flag that the worker checks.
                if (!g_workerThreads.TryGetValue(operationId, out worker))
                {
                    return;
                }
                else
                {
                    worker.Cancel();
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex, Logger.LogLevel.Critical);
                return;
            }
        }
        public void SetOperationParameter(String operationId, String key, String value)
        {
            try
            {
                WorkerOperation worker;
                if (!g_workerThreads.TryGetValue(operationId, out worker))
                {
                    return;
                }
                else
                {
                    worker.SetUpdatedParameter(key, value);
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex, Logger.LogLevel.Critical);
                return;
            }
        }

        public void Exit()
        {
            Logger.Log("WebAccessHelperService.Exit", Logger.LogLevel.Informational);

            try
            {
                // Shutting down the converter helper is attempted first; a failure is logged and
                // does not stop the exit flag and event from being set.
                OfficePdfConverterClient.ShutdownHelper();
            }
            catch(Exception ex)
            {
                Logger.Log(ex, Logger.LogLevel.Important);
            }
            // The flag is set before the event, so anything woken by the event already sees g_exit
            // as true.
            Program.g_exit = true;
            Program.g_exitEvent.Set();
        }

        public static void TrimOldOperations()
        {
            try
            {
                foreach (var key in g_workerThreads.Keys.ToArray())
                {
                    WorkerOperation worker;
                    if (g_workerThreads.TryGetValue(key, out worker))
                    {
                        // Running workers are kept whatever their age, and an end time of MinValue
                        // means the worker never finished; a worker that finished at 10:00 is
                        // removed by the first call after 10:02.
                        if (worker.GetWorkerState() != WorkerOperation.WorkerState.Running)
                        {
                            DateTime endTime = worker.GetEndTime();
                            if (endTime != DateTime.MinValue && DateTime.Now.Subtract(endTime).TotalMinutes > 2)
                            {
                                // TryRemove tolerates another caller having removed the same key
                                // in the meantime.
                                g_workerThreads.TryRemove(key, out worker);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex, Logger.LogLevel.Critical);
            }
        }

    }
}
