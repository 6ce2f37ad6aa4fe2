/*
 * Forwards a client request to transcribe a repository entry to an external transcription service
 * over HTTP. The request is sent only when the account's media-transcription feature flag is on
 * and the application runs in cloud mode; otherwise it returns silently. A failed response is
 * translated into a localized error message that is thrown to the caller, and success is only
 * logged.
 */
using Contracts.WebAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Web.Script.Serialization;
using Web.Util.Cloud;

namespace WebAccessServices.HttpHandlers
{
    /// <summary>
    /// Summary description for ITranscriptionService.
    /// </summary>
    public class TranscriptionService : BaseWAIHttpHandler, ITranscriptionService
    {
        /// <summary>
        /// The {0} placeholder takes the repository name and {1} the entry ID, each formatted
        /// straight into the query string.
        /// </summary>
        private const string TRANSCRIPTION_URL = "http://transcription.example:20210/api/v1/transcription?repoId={0}&entryId={1}";

        [WAWebMethod]
        public void RequestTranscript(string repoName, int entryId)
        {
            CallTracer.GetCallTracer().TraceMethod();

            string customerId = ClaimsReader.GetCurrentClaims().AccountId;
            // Either check failing ends the call with no request and no error.
            if (!FeatureFlagsManager.GetFeatureFlags(customerId).EnableMediaTranscription ||
               OperationMode.Mode != Obnevio.WebAccess.Common.Util.Mode.Cloud)
            {
                return;
            }

            using (HttpClient httpClient = new HttpClient())
            {
                string endpoint = string.Format(TRANSCRIPTION_URL, repoName, entryId);

                using (var request = new HttpRequestMessage(new HttpMethod("POST"), endpoint))
                {
                    // The account ID from the caller's claims goes in a header, so the service
                    // knows which customer the request is for.
                    request.Headers.Add("X-CustomerId", customerId);
                    request.Headers.Add("X-SourceApplication", "Obnevio web client");

                    // Blocks until a response arrives or the 60-second token cancels the send; a
                    // cancellation surfaces as an exception from Result.
                    HttpResponseMessage response = httpClient.SendAsync(request, new CancellationTokenSource(TimeSpan.FromSeconds(60)).Token).Result;
                    if (!response.IsSuccessStatusCode)
                    {
                        ProcessErrorResponse(response);
                        return;
                    }
                    else
                    {
                        Logger.LogMessage(Logger.LogLevel.Trace, $"request to transcription service was successful");
                    }
                }
            }
        }

        /// <summary>
        /// Always throws. It reads the body, logs it, and maps a known error_code to a string-table
        /// key. If reading or parsing fails, or the code is unknown, the default transcript error
        /// key is used.
        /// </summary>
        private void ProcessErrorResponse(HttpResponseMessage response)
        {
            string errStr = "TRANSCRIPT_DEFAULT_ERROR";
            try
            {
                var responseContent = response.Content.ReadAsStringAsync().Result;
                Logger.LogMessage(Logger.LogLevel.Minimal, $"Transcription failed. Response: {responseContent}");
                var serializer = new JavaScriptSerializer();
                var responseBody = serializer.Deserialize<Dictionary<string, object>>(responseContent);
                responseBody.TryGetValue("error_code", out var errCode);

                // The cases are constant patterns on the boxed value, so they match only when the
                // parsed error_code is an int equal to one of them.
                switch (errCode)
                {
                    case 101:
                    case 103:
                    case 105:
                        errStr = "TRANSCRIPT_CUSTOMER_NOT_LICENSED";
                        break;
                    case 102:
                        errStr = "TRANSCRIPT_USAGE_MINUTES_LIMIT_REACHED";
                        break;
                    case 120:
                        errStr = "TRANSCRIPT_UNSUPPORTED_MEDIA_TYPE";
                        break;
                }
            }
            catch
            {
                // noop
            }

            throw new Exception(StringTable.GetString(errStr));
        }
    }
}
