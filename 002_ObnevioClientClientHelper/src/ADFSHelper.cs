/*
 * Signs in through ADFS with the current Windows credentials and turns the resulting SAML
 * assertion into a session key from the web service. DoWork reports progress through one shared
 * status dictionary and stores the key under CloudToken. GetSessionKey follows the Location header
 * of each response, keeping cookies across requests, until a response has none. It then scrapes
 * the SAMLResponse, RelayState and form action from that last page and posts them as a form,
 * expecting JSON back. A cancel request makes GetSessionKey return an empty string before the next
 * network step.
 */
using System;
using System.Collections.Generic;
using System.Web.Script.Serialization;
using System.Text;
using System.Text.RegularExpressions;
using System.Net;
using System.IO;

namespace Obnevio.Client.ClientHelper
{
    /// <summary>
    /// Signs in through ADFS and obtains a session key from the web service
    /// </summary>
    public class ADFSHelper : WorkerOperation
    {
        /// <summary>
        /// Shared by every status update in this worker, so keys accumulate: later updates still
        /// carry earlier ResponseBody, ResponseCode and CurrentAction values until they are
        /// overwritten.
        /// </summary>
        private Dictionary<string, string> m_statusObj = new Dictionary<string, string>();
        public ADFSHelper(string operationId)
            : base(operationId)
        {
        }
        public override void DoWork()
        {
            try
            {
                m_statusObj["MessageType"] = "State";
                m_statusObj["State"] = "Running";
                UpdateStatus(m_statusObj);
                // On cancel GetSessionKey returns "", so CloudToken is empty and the Done state is
                // still reported.
                m_statusObj["CloudToken"] = GetSessionKey(m_options["ADFSUrl"], m_options["ClientVersion"]);
                m_statusObj["MessageType"] = "State";
                m_statusObj["State"] = "Done";
                UpdateStatus(m_statusObj);
            }
            catch (Exception ex)
            {
                // Any failure in the sign-in chain lands here, including the HTTP, parsing and
                // server-message exceptions thrown by GetSessionKey, and is handed to the base
                // class through SetError.
                Logger.Log(ex, Logger.LogLevel.Informational);
                SetError(ex);
            }
            // Runs after both success and failure, so the options, including the ADFS URL, are not
            // kept once the work ends.
            m_options.Clear();
        }
        private string GetSessionKey(string origUrl, string clientVersion)
        {
            // One cookie container serves every request in the chain and the final POST, so
            // cookies set along the way are sent back on later hops.
            CookieContainer cookies = new CookieContainer();
            StringBuilder url = new StringBuilder(origUrl);
            do
            {
                if (m_cancel)
                {
                    return "";
                }
                Logger.Log(string.Format("Requesting {0}", url.ToString()), Logger.LogLevel.Informational);
                m_statusObj["CurrentAction"] = "GET " + url.ToString();
                UpdateStatus(m_statusObj);
                HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(url.ToString());
                webRequest.CookieContainer = cookies;
                webRequest.Accept = "*/*";
                webRequest.AllowAutoRedirect = true;
                webRequest.UseDefaultCredentials = true;
                webRequest.UserAgent = string.Format("Mozilla/5.0 (compatible; MSIE 10.0; Windows NT 6.2; WOW64; Trident/6.0) ({0})", clientVersion);
                webRequest.Timeout = 60000;
                webRequest.Method = WebRequestMethods.Http.Get;
                // GetResponse throws WebException for error status codes, so such failures leave
                // through DoWork's catch rather than the StatusCode check below.
                HttpWebResponse response = (HttpWebResponse)webRequest.GetResponse();
                string responseBody = ReadResponseBody(response);
                Logger.Log(string.Format("Response: ({0} characters)", responseBody.Length), Logger.LogLevel.Informational);
                m_statusObj["ResponseBody"] = responseBody;
                UpdateStatus(m_statusObj);
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    throw new Exception(string.Format("HTTP {0} {1}", (int)response.StatusCode, response.StatusCode.ToString()));
                }
                // Only the Location header decides whether the chain continues; a response without
                // it is treated as the page that carries the SAML form.
                string[] locationHeader = response.Headers.GetValues("Location");
                if (locationHeader != null && locationHeader.Length > 0)
                {
                    // With several Location values, each one overwrites the URL, so the last one
                    // is used.
                    foreach (string header in locationHeader)
                    {
                        if (header.StartsWith("/"))
                        {
                            string urlHost = url.ToString().Substring(0, url.ToString().IndexOf("/adfs/ls"));
                            url.Clear();
                            url.Append(urlHost);
                            url.Append(header);
                        }
                        else
                        {
                            url.Clear();
                            url.Append(header);
                        }
                    }
                } else
                {
                    // An empty URL marks the end of the redirect chain and triggers the SAML post
                    // below.
                    url.Clear();
                }
                if (m_cancel)
                {
                    return "";
                }
                if (url.Length == 0)
                {
                    //first step is to grab the SAMLResponse and RelayState from the response body, 
                    //then POST it to the web service and grab the session key from the response
                    string samlResponseXml = ExtractSamlResponseXml(responseBody);
                    string relayState = ExtractRelayState(responseBody);
                    string destinationUrl = ExtractDestinationUrl(responseBody);
                    // The form's action URL, not the ADFS host, receives the assertion, so the
                    // session key comes from whatever service the form targets.
                    HttpWebRequest webRequest2 = (HttpWebRequest)WebRequest.Create(destinationUrl.ToString());
                    webRequest2.CookieContainer = cookies;
                    webRequest2.Accept = "text/plain;application/json";
                    webRequest2.AllowAutoRedirect = true;
                    webRequest2.UseDefaultCredentials = true;
                    webRequest2.UserAgent = string.Format("Mozilla/5.0 (compatible; MSIE 10.0; Windows NT 6.2; WOW64; Trident/6.0) ({0})", clientVersion);
                    webRequest2.Timeout = 60000;
                    webRequest2.Method = WebRequestMethods.Http.Post;
                    webRequest2.ContentType = "application/x-www-form-urlencoded";
                    // Both values are percent-encoded with EscapeDataString, so the result is pure
                    // ASCII and the byte count equals the string length, which ContentLength must
                    // match before the body is written.
                    string encodedData = new StringBuilder()
                        .AppendFormat("SAMLResponse={0}&RelayState={1}", Uri.EscapeDataString(samlResponseXml), Uri.EscapeDataString(relayState))
                        .ToString();
                    var formData = Encoding.ASCII.GetBytes(encodedData);
                    webRequest2.ContentLength = formData.Length;
                    using (var stream = webRequest2.GetRequestStream())
                        stream.Write(formData, 0, formData.Length);
                    Logger.Log(string.Format("Requesting {0}", destinationUrl.ToString()), Logger.LogLevel.Informational);
                    m_statusObj["CurrentAction"] = "GET " + destinationUrl.ToString();
                    UpdateStatus(m_statusObj);
                    HttpWebResponse webResponse2 = null;
                    // An error status raises WebException, and its Response is used instead so the
                    // server's text body can be read and reported below.
                    try
                    {
                        webResponse2  = (HttpWebResponse)webRequest2.GetResponse();
                    }
                    catch (WebException ex)
                    {
                        webResponse2 = (HttpWebResponse)ex.Response;
                    }
                    string responseBody2 = ReadResponseBody(webResponse2);
                    bool isJsonResponse = webResponse2 != null && webResponse2.ContentType != null && webResponse2.ContentType.Contains("application/json");
                    Logger.Log(string.Format("Response: {0}", isJsonResponse ? "(json)" : responseBody2), Logger.LogLevel.Informational);
                    m_statusObj["ResponseBody"] = responseBody2;
                    m_statusObj["ResponseCode"] = string.Format("HTTP {0} {1}", (int)webResponse2.StatusCode, webResponse2.StatusCode.ToString());
                    UpdateStatus(m_statusObj);
                    // A non-empty plain-text body is taken as the server's own error message and
                    // is checked before the status code, so that text, not a bare "HTTP 4xx",
                    // reaches SetError.
                    if (webResponse2.ContentType.Contains("text/plain") && !string.IsNullOrEmpty(responseBody2))
                    {
                        throw new Exception(responseBody2);
                    }
                    if (webResponse2.StatusCode != HttpStatusCode.OK)
                    {
                        throw new Exception(string.Format("HTTP {0} {1}", (int)webResponse2.StatusCode, webResponse2.StatusCode.ToString()));
                    }
                    if (webResponse2.ContentType.Contains("application/json"))
                    {
                        string sessionKey = ExtractSessionKey(responseBody2);

                        Logger.Log("Session Key received", Logger.LogLevel.Informational);
                        return sessionKey;
                    }
                    else
                    {
                        throw new Exception(string.Format("Invalid server response (expected json, got {0})", webResponse2.ContentType));
                    }
                }
            } while (url.Length > 0);
            throw new InvalidOperationException("Unable to get a SAMLP response from ADFS");
        }
        private string ExtractSamlResponseXml(string responseBody)
        {
            // Matches "SAMLResponse", then one or more non-word characters, then value="…",
            // capturing up to the next quote. For example, name="SAMLResponse" value="abc" yields
            // abc. Only the first match is used, and no match throws.
            var rx = new Regex("SAMLResponse\\W+value\\=\\\"([^\\\"]+)\\\"");
            foreach (Match match in rx.Matches(responseBody))
            {
                return (match.Groups[1].Value);
            }
            throw new Exception("Error parsing response (SAMLResponse)");
        }
        private string ExtractRelayState(string responseBody)
        {
            var rx = new Regex("RelayState\\W+value\\=\\\"([^\\\"]+)\\\"");
            foreach (Match match in rx.Matches(responseBody))
            {
                return (match.Groups[1].Value);
            }
            throw new Exception("Error parsing response (RelayState)");
        }
        private string ExtractDestinationUrl(string responseBody)
        {
            // Captures the first action="…" attribute on the page, so the first form decides where
            // the assertion is posted.
            var rx = new Regex("action=\\\"([^\\\"]+)\\\"");
            foreach (Match match in rx.Matches(responseBody))
            {
                return (match.Groups[1].Value);
            }
            throw new Exception("Error parsing response (action url)");
        }
        private string ExtractSessionKey(string responseBody)
        {
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            // The whole JSON body must deserialize as a string-to-string map. A missing SessionKey
            // property makes the indexer throw KeyNotFoundException.
            Dictionary<string, string> result = serializer.Deserialize<Dictionary<string, string>>(responseBody);
            return result["SessionKey"];
        }
        /// <summary>
        /// Any read failure yields "" instead of an exception, so callers always get a string and
        /// the later status and content-type checks decide success.
        /// </summary>
        private string ReadResponseBody(HttpWebResponse response)
        {
            try
            {
                string responseBody = string.Empty;
                using (Stream responseStream = response.GetResponseStream())
                    return new StreamReader(responseStream, Encoding.UTF8).ReadToEnd();
            }
            catch (Exception)
            {
                return "";
            }
        }
    }
}
