/*
 * Static entry point that starts named background operations and lets callers poll, tune, cancel
 * and trim them. BeginOperation maps an operation name to a worker class, launches it and
 * registers it under a new GUID in a shared concurrent dictionary. Callers then use that
 * OperationID with GetOperationStatus, SetOperationParameter or CancelOperation. Finished workers
 * stay queryable until TrimOldOperations drops them two minutes after they end. Exit raises
 * Program's exit flag and event, after which new operations are refused and GetHelperStatus
 * reports "exiting".
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

namespace Obnevio.Client.ClientHelper
{
    public class ClientHelperService
    {
        /// <summary>
        /// Holds every launched operation by its GUID string, and is read and modified from several
        /// calls concurrently. Entries leave only through TrimOldOperations.
        /// </summary>
        public static ConcurrentDictionary<string, WorkerOperation> g_workerThreads = new ConcurrentDictionary<string, WorkerOperation>();

        /// <summary>
        /// Filled on the first GetHelperStatus call from the executing assembly's file version,
        /// then reused.
        /// </summary>
        static string productVersion = null;

        public ClientHelperService()
        {
        }
        public static Dictionary<string, string> GetHelperStatus()
        {
            var rv = new Dictionary<string, string>();
            
            if (Program.g_exit)
            {
                rv["Status"] = "exiting";
            }
            else
            {
                rv["Status"] = "ok";
            }
            if (productVersion == null)
            {
                productVersion = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;
            }
            rv["Version"] = productVersion;
            // Lists every registered operation ID, including finished ones not yet trimmed; it is
            // an empty string when none are registered.
            rv["Operations"] = string.Join(",", g_workerThreads.Keys.ToArray());
            Logger.Log("ClientHelperService.GetHelperStatus returning", rv, Logger.LogLevel.Informational);
            return rv;
        }
        public static Dictionary<string, string> BeginOperation(string name, Dictionary<string, string> options)
        {
            Logger.Log("ClientHelperService.BeginOperation(" + name + ") called with", options, Logger.LogLevel.Informational);
            Dictionary<string, string> rv = InternalBeginOperation(name, options);
            Logger.Log("ClientHelperService.BeginOperation(" + name + ") returning", rv, Logger.LogLevel.Informational);
            return rv;
        }
        static Dictionary<string, string> InternalBeginOperation(string name, Dictionary<string, string> options)
        {
            var rv = new Dictionary<string, string>();

            // Checked before any worker is created, so after Exit no new work starts and the
            // caller receives only an ErrorMessage.
            if (Program.g_exit)
            {
                rv["ErrorMessage"] = "Worker is exiting";
                return rv;
            }

            try
            {
                string operationId = Guid.NewGuid().ToString();
                WorkerOperation wo = null;
                // Name matching is exact and case-sensitive; any other name throws and is turned
                // into an ErrorMessage by the catch below.
                if (name == "ExportPDF")
                {
                    wo = new PdfExportHelper(operationId);
                }
                else if (name == "GeneratePages")
                {
                    wo = new PdfImportHelper(operationId);
                }
                else if (name == "GenerateExcelReport")
                {
                    wo = new GenerateExcelReportHelper(operationId);
                }
                else if (name == "ADFSLogin")
                {
                    wo = new ADFSHelper(operationId);
                }
                else if (name == "GenerateReport")
                {
                    wo = new GenerateReportHelper(operationId);
                }
                else
                {
                    throw new Exception("Unknown operation type '" + name + "'");
                }
                // The worker is registered only after LaunchWorker returns, so a launch failure
                // leaves nothing in the dictionary and returns an ErrorMessage with no
                // OperationID.
                wo.LaunchWorker(options);
                g_workerThreads[operationId] = wo;
                rv["OperationID"] = operationId;
            }
            catch (Exception ex)
            {
                rv["ErrorMessage"] = ex.Message;
                Logger.Log(ex, Logger.LogLevel.Critical);
            }
            return rv;
        }
        public static Dictionary<string, string> GetOperationStatus(string operationId)
        {
            Dictionary<string, string> rv = InternalGetOperationStatus(operationId);
            Logger.Log("ClientHelperService.GetOperationStatus " + operationId + " returning", rv, Logger.LogLevel.Debug);
            return rv;
        }

        public static Dictionary<string, string> InternalGetOperationStatus(string operationId)
        {
            // IDs that were never issued or were already trimmed both produce the same "Unknown
            // operation ID" message.
            if (g_workerThreads.ContainsKey(operationId))
            {
                return g_workerThreads[operationId].GetStatus();
            }
            else
            {
                return new Dictionary<string, string>()
                {
                    {"ErrorMessage", "Unknown operation ID" }
                };
            }
        }
        public static void CancelOperation(string operationId)
        {
            Logger.Log("ClientHelperService.CancelOperation " + operationId, Logger.LogLevel.Informational);
            // A null ID cancels every registered operation by recursing over a snapshot of the
            // keys, so operations added or removed meanwhile do not disturb the loop.
            if (operationId == null)
            {   //cancel everything
                foreach (string key in g_workerThreads.Keys.ToArray())
                {
                    CancelOperation(key);
                }
                return;
            }
            try
            {
                WorkerOperation worker;
                if (g_workerThreads.TryGetValue(operationId, out worker))
                {
                    worker.Cancel();
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex, Logger.LogLevel.Critical);
            }
        }

        
        /// <summary>
        /// Parameters sent to an unknown or trimmed ID are silently dropped, and exceptions from
        /// the worker are only logged.
        /// </summary>
        public static void SetOperationParameter(string operationId, string key, string value)
        {
            try
            {
                WorkerOperation worker;
                if (g_workerThreads.TryGetValue(operationId, out worker))
                {
                    worker.SetUpdatedParameter(key, value);
                }
            } 
            catch (Exception ex)
            {
                Logger.Log(ex, Logger.LogLevel.Critical);
            }
        }


        public static void Exit()
        {
            Logger.Log("ClientHelperService.Exit", Logger.LogLevel.Important);
            Program.g_exit = true;
            Program.g_exitEvent.Set();
        }

        public static void TrimOldOperations()
        {
            try
            {
                Logger.Log("TrimOldOperations()", Logger.LogLevel.Debug);
                foreach (string operationID in g_workerThreads.Keys.ToArray())
                {
                    WorkerOperation op;
                    if (g_workerThreads.TryGetValue(operationID, out op))
                    {
                        // Running workers are never removed, and neither are stopped ones whose
                        // end time is still DateTime.MinValue. A worker that ended at 10:00 is
                        // removed on a call at 10:03, because 3 minutes is more than 2, but not on
                        // a call at 10:01.
                        if (op.GetWorkerState() != WorkerOperation.WorkerState.Running)
                        {   //It is done, how long has it been done
                            DateTime endTime = op.GetEndTime();
                            if (endTime != DateTime.MinValue)
                            {
                                if (DateTime.Now.Subtract(endTime).TotalMinutes > 2)
                                {
                                    g_workerThreads.TryRemove(operationID, out op);
                                }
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
