/*
 * Lets a local caller switch repository access method tracing on or off and read the configured
 * trace folder. Both switch methods read the shared configuration, change the tracer first, then
 * update the logging options and save. They report success as a bool rather than throwing.
 */
using System;
using System.Web;

using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;

namespace WebAccessServices.HttpHandlers
{

    public class RepositoryAccessTraceService : BaseWAIHttpHandler, Contracts.WebAccess.IRepositoryAccessTraceService
    {
        [WAWebMethod]
        public bool EnableTracing(string desiredLogPath)
        {
            CallTracer.GetCallTracer().TraceMethod(null, "EnableTracing");

            IConfiguration config = WAConfigHelper.GetConfiguration();
            ILoggingOptions tracingOptions = config.LoggingOptions;

            // If already enabled, just return false
            if(tracingOptions.RepositoryAccessTracingEnabled || string.IsNullOrEmpty(desiredLogPath) || !context.Request.IsLocal)
            {
                return false;
            }

            // Clean up the path

            try
            {
                // The tracer writes under a WebAccess subfolder, and trailing backslashes are
                // trimmed first, so "C:\Logs\" becomes "C:\Logs\WebAccess". The configuration
                // keeps the path exactly as passed.
                MethodTracer.InitializeMethodTracer(desiredLogPath.TrimEnd(new char[] { '\\' }) + "\\WebAccess");
                tracingOptions.RepositoryAccessTracingEnabled = true;
                tracingOptions.RepositoryAccessTracePath = desiredLogPath;
                config.Save();
            }
            catch
            {
                // Any exception from starting the tracer or from saving is reported as false. The
                // tracer is started before the flag is set, so a failing start leaves the options
                // unchanged.
                return false;
            }
            return true;
        }

        [WAWebMethod]
        public bool DisableTracing()
        {
            CallTracer.GetCallTracer().TraceMethod(null, "DisableTracing");

            IConfiguration config = WAConfigHelper.GetConfiguration();
            ILoggingOptions tracingOptions = config.LoggingOptions;

            // Shut Off tracing 
            if(!tracingOptions.RepositoryAccessTracingEnabled || !context.Request.IsLocal)
            {
                return false;
            }

            try
            {
                // The stored trace path is left in place, so GetTracePath keeps returning it after
                // tracing is turned off.
                MethodTracer.ShutdownMethodTracer();
                tracingOptions.RepositoryAccessTracingEnabled = false;
                config.Save();
            }
            catch
            {
                return false;
            }

            return true;
        }

        [WAWebMethod]
        public string GetTracePath()
        {
            CallTracer.GetCallTracer().TraceMethod(null, "GetTracePath");
            ILoggingOptions tracingOptions = WAConfigHelper.GetConfiguration().LoggingOptions;

            // Empty strings were causing problems in the ui - null has a well defined meaning
            if(string.IsNullOrEmpty(tracingOptions.RepositoryAccessTracePath) || !context.Request.IsLocal)
            {
                // Remote callers also get null, so the folder is only returned to local requests.
                return null;
            }

            return tracingOptions.RepositoryAccessTracePath;
        }
    }
}
