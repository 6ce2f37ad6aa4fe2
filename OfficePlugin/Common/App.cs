using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Web.Script.Serialization;
using Obnevio.OfficePlugin.Base.Utility;

namespace Obnevio.OfficePlugin.Common
{
    /// <summary>
    /// What the rich client reports of itself: its process and the folder it has open.
    /// </summary>
    public class ClientProfile
    {
        public int ProcessId { get; set; }
        public int FolderId { get; set; }
        public string FolderTitle { get; set; }
        public string RepositoryName { get; set; }
    }

    /// <summary>
    /// The add-in process's ties to the outside: how it was started, the companion web client
    /// (JSON notifications posted to NotificationUrl) and the cloud account (CloudUrl).
    /// </summary>
    public sealed class App
    {
        public static readonly App Instance = new App();

        private App()
        {
        }

        /// <summary>Set when Office loads the add-in; messages are shown only then.</summary>
        public bool StartedInUI { get; set; }

        /// <summary>
        /// Posts the request to the companion web client and returns its answer; an empty answer
        /// when there is none (no NotificationUrl, or no reply within timeout ms).
        /// </summary>
        public Dictionary<string, object> SendNotification(Dictionary<string, object> request, int timeout)
        {
            var url = OPSettings.NotificationUrl;
            if (string.IsNullOrEmpty(url))
                return new Dictionary<string, object>();
            try
            {
                var serializer = new JavaScriptSerializer();
                var body = Encoding.UTF8.GetBytes(serializer.Serialize(request));
                var http = (HttpWebRequest)WebRequest.Create(url);
                http.Method = "POST";
                http.ContentType = "application/json";
                http.Timeout = timeout;
                http.ContentLength = body.Length;
                using (var stream = http.GetRequestStream())
                    stream.Write(body, 0, body.Length);
                using (var response = http.GetResponse())
                using (var reader = new StreamReader(response.GetResponseStream()))
                    return serializer.Deserialize<Dictionary<string, object>>(reader.ReadToEnd()) ?? new Dictionary<string, object>();
            }
            catch (Exception ex)
            {
                EventLogger.TraceDebug(ex);
                return new Dictionary<string, object>();
            }
        }

        /// <summary>True when saves go to a cloud account (CloudUrl set).</summary>
        public bool RequireCloudConfigured()
        {
            return !string.IsNullOrEmpty(OPSettings.CloudUrl);
        }

        /// <summary>
        /// The rich client's profile, or null: the rich client is a Windows program and answers
        /// the same notification channel with action "getClientProfile".
        /// </summary>
        public ClientProfile GetClientProfile()
        {
            var response = SendNotification(new Dictionary<string, object> { { "action", "getClientProfile" } }, 5000);
            object processId;
            if (!response.TryGetValue("ProcessId", out processId))
                return null;
            object value;
            return new ClientProfile
            {
                ProcessId = Convert.ToInt32(processId),
                FolderId = response.TryGetValue("FolderId", out value) ? Convert.ToInt32(value) : 0,
                FolderTitle = response.TryGetValue("FolderTitle", out value) ? value as string : string.Empty,
                RepositoryName = response.TryGetValue("RepositoryName", out value) ? value as string : string.Empty,
            };
        }
    }
}
