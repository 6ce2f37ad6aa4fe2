/*
 * Keeps this server's EC2 instance id in a static field that LoadInstanceId fills in the
 * background from the instance metadata service and GetCurrentInstanceId reads. Outside cloud mode
 * loading returns at once and reading gives an empty string. In cloud mode LoadInstanceId must run
 * first, and readers see the placeholder until the background request assigns the id.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;
using Obnevio.WebAccess.Common.Util;

namespace Obnevio.WebAccess.Common.Cloud
{
    /// <summary>
    /// Looks up the EC2 instance id of this server, only in cloud mode.
    /// </summary>
    public class AWSUtil
    {
        /// <summary>
        /// Placeholder returned in cloud mode until the background lookup stores a value.
        /// </summary>
        private static string instanceId = "<unknown>";
        public static string GetCurrentInstanceId()
        {
            // Outside cloud mode the id is always empty.
            if (OperationMode.Mode != Mode.Cloud)
            {
                return "";
            }
            return instanceId;
        }
        public static void LoadInstanceId()
        {
            if (OperationMode.Mode != Mode.Cloud)
            {
                return;
            }
            // The request runs on a thread-pool thread, so LoadInstanceId returns before the id is
            // known and the caller is never blocked by the network call.
            ThreadPool.QueueUserWorkItem((unused) =>
            {
                try
                {
                    using (var response = (HttpWebResponse)WebRequest.Create("http://169.254.169.254/latest/meta-data/instance-id").GetResponse())
                    {
                        using (var stream = response.GetResponseStream())
                        {
                            using (StreamReader reader = new StreamReader(stream))
                            {
                                instanceId = reader.ReadToEnd().Trim();
                                Logger.LogMessage(Logger.LogLevel.Informational, "Current EC2 instance: " + instanceId);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Logger.LogImportantException(e);
                    instanceId = e.Message;
                }
            });
        }
    }
}
