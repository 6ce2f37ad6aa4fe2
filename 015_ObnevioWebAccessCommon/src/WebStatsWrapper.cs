/*
 * Times one request handler call and reports it to WebStats, meant to be wrapped in a using block.
 * The constructor opens a WebStats event and starts a stopwatch only when stats gathering is on.
 * Dispose always closes the event, and it logs the elapsed time at most once.
 */
using Newtonsoft.Json;
using System;
using System.Diagnostics;

namespace Obnevio.WebAccess.Common
{
    public class WebStatsWrapper : IDisposable
    {
        Stopwatch operationStopwatch;
        WebStats.RequestHandlerType handlerType;
        private Guid opGuid = new Guid();
        string repoName;
        string requestName;
        private bool disposed = false;

        public WebStatsWrapper(WebStats.RequestHandlerType handlerType, string repoName, string requestName)
        {
            // When gathering is off, the fields keep their defaults and no stopwatch is created.
            if (!WebStats.GatherStats())  // grab the stats for WebStats.
                return;

            this.handlerType = handlerType;
            this.repoName = repoName;
            this.requestName = requestName;
            this.opGuid = Guid.NewGuid();

            // Open a WebStats event
            WebStats.BeginEvent(opGuid, handlerType, repoName, requestName);

            operationStopwatch = new Stopwatch();
            operationStopwatch.Start();
        }

        public void Dispose()
        {
            // Close WebStats event whether gather stats is on or off
            WebStats.EndEvent(opGuid);

            if (!WebStats.GatherStats()) // Don't log the stats if Web Stats isn't on
                return;

            try
            {
                // The disposed flag stops a second Dispose call from logging the same operation
                // again.
                if (!disposed && operationStopwatch != null)
                {
                    long elapsedTimeMS = (int)operationStopwatch.ElapsedMilliseconds;
                    WebStats.LogRequest(handlerType, repoName, requestName, elapsedTimeMS);
                }
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
            }

            this.disposed = true;
        }

        /// <summary>
        /// Lets a caller change the repository name after construction. Dispose logs whatever value
        /// is set at that time.
        /// </summary>
        public string RepositoryName { set => repoName = value; get => repoName; }
    }



}
