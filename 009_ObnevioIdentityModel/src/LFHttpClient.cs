/*
 * Sends HTTP GET and POST requests through one HttpClient that all instances share, and builds
 * each request's headers from settings made on the instance. Set the properties and CustomHeaders
 * before calling GET or POST, because SendRequest reads them while it builds the request. The
 * calling thread blocks first on the send and then on reading the body. A success status returns
 * the body text. Any other status throws a plain Exception whose Data holds the status and the
 * server's error headers. Chosen response headers can also be copied into a dictionary the caller
 * supplies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http.Headers;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace Obnevio.IdentityModel
{
    public class LFHttpClient
    {
        #region Static Variables
        /// <summary>
        /// Static, so every LFHttpClient sends through the same HttpClient, which the first
        /// constructor call creates.
        /// </summary>
        private static HttpClient _client;
        /// <summary>
        /// Milliseconds, as Task.Wait(int) expects, so 20000 is twenty seconds.
        /// </summary>
        private const int DefaultHttpClientTimeout = 20000;
        #endregion

        #region Properties
        /// <summary>
        /// Callers can only write these settings; SendRequest alone reads them back when it builds
        /// a request.
        /// </summary>
        public bool UseBasicAuthentication { private get; set; }
        private int HttpClientTimeout { get; set; }
        public string Body { private get; set; }
        public string Password { private get; set; }
        public string SourceIP { private get; set; }
        public string Username { private get; set; }
        public string UserAgent { private get; set; }
        /// <summary>
        /// Callers fill this dictionary, and every entry is added as a request header on each send.
        /// </summary>
        public Dictionary<string, string> CustomHeaders { get; }
        #endregion

        #region Constructors
        public LFHttpClient()
        {
            CustomHeaders = new Dictionary<string, string>();
            HttpClientTimeout = DefaultHttpClientTimeout;
            // Later instances reuse the client made here, so its settings are shared by all of
            // them.
            if (_client == null)
            {
                _client = new HttpClient();
            }
        }
        #endregion

        #region Public Functions
        /// <summary>
        /// Performs an HTTP GET and returns the response body.
        /// </summary>
        /// <param name="fullAddress">The request address.</param>
        /// <returns>The response body.</returns>
        public string GET(string fullAddress)
        {
            return SendRequest(HttpMethod.Get, fullAddress, null);
        }

        /// <summary>
        /// Performs an HTTP POST and returns the response body.
        /// </summary>
        /// <param name="fullAddress">The request address.</param>
        /// <param name="additionalResponseData">If null, the additional response data will not be 
        /// included in the result. Otherwise, any additional response data will be added to this dictionary for the caller to use.
        /// </param>
        /// <returns>The response body.</returns>
        public string POST(string fullAddress, Dictionary<string, string> additionalResponseData = null)
        {
            // A null Body is sent as empty content, and the content is disposed once SendRequest
            // returns or throws.
            using (var httpContent = new StringContent(Body ?? string.Empty))
            {
                return SendRequest(HttpMethod.Post, fullAddress, httpContent, additionalResponseData);
            }
        }
        #endregion

        #region Private Functions
        private string SendRequest(HttpMethod method, string fullAddress, HttpContent content, Dictionary<string, string> additionalResponseData = null)
        {
            var request = new HttpRequestMessage(method, fullAddress) { Content = content };
            // The request always asks for a text/plain reply.
            request.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue("text/plain"));

            foreach (var customHeader in CustomHeaders)
            {
                request.Headers.Add(customHeader.Key, customHeader.Value);
            }
            if (UseBasicAuthentication)
            {
                // It throws only when both values are empty. If just one is empty it still goes
                // ahead, so Username "u" with a null Password encodes "u:".
                if (string.IsNullOrEmpty(Username) && string.IsNullOrEmpty(Password))
                {
                    throw new InvalidOperationException();
                }

                // For example, Username "u" and Password "p" give "u:p", its UTF-8 bytes become
                // the Base64 text "dTpw", and the header reads "Basic dTpw".
                string id_pass = Username + ":" + Password;
                string credentialsString = Convert.ToBase64String(Encoding.UTF8.GetBytes(id_pass));
                request.Headers.Authorization = new AuthenticationHeaderValue("Basic", credentialsString);
            }

            // The header is added only when SourceIP is set, so it can carry the caller's client
            // address to the server.
            if (!string.IsNullOrEmpty(SourceIP))
                request.Headers.Add("X-Forwarded-For", SourceIP);

            // TryAddWithoutValidation lets a user agent string through even if it would fail
            // strict header parsing.
            if (!string.IsNullOrEmpty(UserAgent))
                request.Headers.TryAddWithoutValidation("User-Agent", UserAgent);

            using (var task = _client.SendAsync(request))
            {
                task.ConfigureAwait(false);
                task.Wait(HttpClientTimeout);
                using (HttpResponseMessage response = task.Result)
                {
                    using (Task<string> readTask = response.Content.ReadAsStringAsync())
                    {
                        readTask.ConfigureAwait(false);
                        readTask.Wait(HttpClientTimeout);
                        string responseString = readTask.Result;

                        // Add any additional response data.
                        GetAdditionalResponseData(response, additionalResponseData);

                        // The response data has already been copied by this point, so the caller's
                        // dictionary is filled even when this method throws below.
                        if (response.IsSuccessStatusCode)
                        {
                            return responseString;
                        }
                        else
                        {
                            // Only the first value of each error header is kept.
                            string errorCode = null;
                            if (response.Headers.TryGetValues("X-Error-Code", out IEnumerable<string> erroCodeValues))
                            {
                                errorCode = erroCodeValues.FirstOrDefault();
                            }
                            string errorLevel = null;
                            if (response.Headers.TryGetValues("X-Error-Level", out IEnumerable<string> errorLevelValues))
                            {
                                errorLevel = errorLevelValues.FirstOrDefault();
                            }

                            // The exception message is the response body. ErrorCode and ErrorLevel
                            // are added to Data only when the server sent those headers.
                            var ex = new Exception(responseString);
                            ex.Data["StatusCode"] = (int)response.StatusCode;
                            ex.Data["ReasonPhrase"] = response.ReasonPhrase;
                            if (errorCode != null)
                            {
                                ex.Data["ErrorCode"] = errorCode;
                            }
                            if (errorLevel != null)
                            {
                                ex.Data["ErrorLevel"] = errorLevel;
                            }

                            throw ex;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing if either argument is null. Each value found replaces any entry already in
        /// the dictionary under the same key, and LocationURL comes from the standard Location
        /// header.
        /// </summary>
        private void GetAdditionalResponseData(HttpResponseMessage response, Dictionary<string, string> additionalResponseData)
        {
            if (response == null || additionalResponseData == null)
            {
                return;
            }

            if (response.Headers.TryGetValues("X-Lf-DefaultAppUrl", out IEnumerable<string> defaultAppUrlValues))
            {
                additionalResponseData["DefaultAppUrl"] = defaultAppUrlValues.FirstOrDefault();
            }

            if (response.Headers.TryGetValues("X-Lf-Account-Id", out IEnumerable<string> accountIdValues))
            {
                additionalResponseData["AccountID"] = accountIdValues.FirstOrDefault();
            }

            if (response.Headers.TryGetValues("X-Lf-OpCode", out IEnumerable<string> opCodeValues))
            {
                additionalResponseData["OpCode"] = opCodeValues.FirstOrDefault();
            }

            if (response.Headers.Location != null)
            {
                additionalResponseData["LocationURL"] = response.Headers.Location.ToString();
            }
        }
        #endregion

    }
}
