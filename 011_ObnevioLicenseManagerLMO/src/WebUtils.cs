using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Obnevio.LicenseManager.LMO
{
    /// <summary>
    /// JSON over HTTP to the license manager (and the Auth API). A response with an error status
    /// surfaces as the WebException of HttpWebRequest; Utils.ConvertLMException turns it into an
    /// LMOException carrying the server's error code.
    /// </summary>
    internal static class WebUtils
    {
        public const string HTTP_GET = "GET";
        public const string HTTP_POST = "POST";
        public const string HTTP_PUT = "PUT";
        public const string HTTP_DELETE = "DELETE";

        /// <summary>
        /// The server's FQDN may carry a port, e.g. "lic01:5048".
        /// </summary>
        public static UriBuilder GetUriBuilder(Server server)
        {
            return CreateUriBuilder(server.FQDN, server.UseSsl);
        }

        /// <summary>
        /// Falls back to the license manager host when no Auth API host was given to Connect.
        /// </summary>
        public static UriBuilder GetAuthAPIUriBuilder(Server server)
        {
            if (string.IsNullOrEmpty(server.AuthAPIFQDN))
                return GetUriBuilder(server);
            return CreateUriBuilder(server.AuthAPIFQDN, server.AuthAPIUseSsl);
        }

        private static UriBuilder CreateUriBuilder(string fqdn, bool useSsl)
        {
            return new UriBuilder((useSsl ? Uri.UriSchemeHttps : Uri.UriSchemeHttp) + "://" + fqdn);
        }

        public static HttpWebResponse SendRequest(string method, Uri uri, object body = null, Dictionary<string, string> headers = null)
        {
            return (HttpWebResponse)CreateRequest(method, uri, body, headers).GetResponse();
        }

        public static async Task<HttpWebResponse> SendRequestAsync(string method, Uri uri, object body = null, Dictionary<string, string> headers = null)
        {
            return (HttpWebResponse)await CreateRequest(method, uri, body, headers).GetResponseAsync();
        }

        /// <summary>
        /// A byte array is sent as it is; any other body is sent as JSON.
        /// </summary>
        private static HttpWebRequest CreateRequest(string method, Uri uri, object body, Dictionary<string, string> headers)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);
            request.Method = method;
            request.Accept = "application/json";
            if (headers != null)
            {
                foreach (KeyValuePair<string, string> header in headers)
                {
                    request.Headers[header.Key] = header.Value;
                }
            }

            if (body != null || method == HTTP_POST || method == HTTP_PUT)
            {
                byte[] data = body as byte[];
                if (data != null)
                {
                    request.ContentType = "application/octet-stream";
                }
                else
                {
                    data = body == null ? new byte[0] : Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(body));
                    request.ContentType = "application/json; charset=utf-8";
                }
                request.ContentLength = data.Length;
                using (Stream requestStream = request.GetRequestStream())
                {
                    requestStream.Write(data, 0, data.Length);
                }
            }
            return request;
        }

        /// <summary>
        /// An empty body gives default(T), e.g. null for a missing master license.
        /// </summary>
        public static T DeserializeFromStream<T>(Stream stream)
        {
            using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
            using (JsonTextReader jsonReader = new JsonTextReader(reader))
            {
                return JsonSerializer.CreateDefault().Deserialize<T>(jsonReader);
            }
        }

        public static bool IsSuccessStatusCode(HttpStatusCode statusCode)
        {
            return (int)statusCode >= 200 && (int)statusCode <= 299;
        }

        /// <summary>
        /// Keeps secrets out of the URL and logs in plain form: UTF-8 then base64; null stays null.
        /// </summary>
        public static string EasyEncode(string value)
        {
            return value == null ? null : Convert.ToBase64String(Encoding.UTF8.GetBytes(value));
        }

        public static Trustee2 CreateTrusteePacket(LicenseManagerService.Group group)
        {
            return (Group2)group;
        }

        /// <summary>
        /// The encoded password travels inside the user packet.
        /// </summary>
        public static Trustee2 CreateTrusteePacket(Trustee2 trustee, string encodedPassword)
        {
            User2 user = trustee as User2;
            if (user != null)
            {
                user.Password = encodedPassword;
            }
            return trustee;
        }
    }
}
