/*
 * Serves metrics text for Prometheus scraping behind HTTP Basic authentication. Each request is
 * timed, then the Authorization header is parsed, its Base64 credentials are decoded, and the pair
 * is checked against the fixed user name "Common" and the PrometheusToken app setting. A failed
 * check gives status 403 with no body. On success AppMetrics writes its Prometheus plain-text
 * snapshot into a memory stream that is copied to the response; outside on-premise mode AppMetrics
 * writes nothing, so the body is empty.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using AppMetrics = Obnevio.WebAccess.Common.Metrics.AppMetrics;

namespace Obnevio.WebAccess.Common.Metrics
{
    /// <summary>
    /// Handler for prometheus requests to webaccess instances
    /// </summary>
    public class PrometheusRequestHandler : HttpTaskAsyncHandler
    {
        private string PrometheusToken;
        public PrometheusRequestHandler()
        {
            // Read once per handler instance; if the setting is absent the value is null, and
            // since a parsed password is never null, no request passes.
            PrometheusToken = ConfigurationManager.AppSettings["PrometheusToken"];
        }

        /// <summary>
        /// Indicates whether the handler is reusable
        /// </summary>
        public new bool IsReusable
        {
            get { return true; }
        }

        /// <summary>
        /// Processes the response to the Prometheus endpoint request
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override async Task ProcessRequestAsync(HttpContext context)
        {
            // Outside on-premise mode Time returns null, and the using block then has nothing to
            // dispose.
            using (AppMetrics.WebClientAppMetrics.Time(AppMetrics.WebClientAppMetrics.CreateTimer("Prometheus Internal Timer", App.Metrics.Unit.Requests, App.Metrics.TimeUnit.Milliseconds, App.Metrics.TimeUnit.Milliseconds)))
            {
                if (!ValidateCredentials(context))
                {
                    context.Response.StatusCode = 403;
                    return;
                }

                // Get Prometheus format from app metrics and write it
                using (var stream = new MemoryStream())
                {
                    await AppMetrics.WebClientAppMetrics.WriteUsage(stream);
                    context.Response.BinaryWrite(stream.ToArray());
                }
            }
        }

        private bool ValidateCredentials(HttpContext context)
        {
            string authHeader = context.Request.Headers["Authorization"];

            if (authHeader != null)
            {
                AuthenticationHeaderValue authHeaderValue = AuthenticationHeaderValue.Parse(authHeader);

                // RFC 2617 sec 1.2, "scheme" name is case-insensitive
                if (authHeaderValue.Scheme.Equals("basic",
                        StringComparison.InvariantCultureIgnoreCase) &&
                    authHeaderValue.Parameter != null)
                {
                    return AuthenticateUser(authHeaderValue.Parameter);
                }
            }

            return false;
        }

        private bool AuthenticateUser(string credentials)
        {
            // Only the first colon splits the pair, so a payload decoding to "Common:a:b" gives
            // name "Common" and password "a:b". A payload that is not valid Base64 throws
            // FormatException instead of returning false.
            credentials = Encoding.GetEncoding("iso-8859-1").GetString(Convert.FromBase64String(credentials));
            int separatorIndex = credentials.IndexOf(":");
            if (separatorIndex < 0)
            {
                return false;
            }
            string name = credentials.Substring(0, separatorIndex);

            // RFC 2617 sec 2
            string password = credentials.Substring(separatorIndex + 1);

            return this.CheckPassword(name, password);
        }

        private bool CheckPassword(string username, string pw)
        {
            return username == "Common" && pw == PrometheusToken;
        }
    }
}
