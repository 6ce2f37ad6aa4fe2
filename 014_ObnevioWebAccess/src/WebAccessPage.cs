using System;
using System.Web.UI;

using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;

namespace Obnevio.WebAccess
{
    /// <summary>
    /// The root of the web app's pages: the session's connections, the page's cultures and the
    /// licence check.
    /// </summary>
    public class WebAccessPage : Page
    {
        /// <summary>
        /// True when the web app runs as the hosted (cloud) service.
        /// </summary>
        public static bool CloudMode
        {
            get { return OperationMode.Mode == Mode.Cloud; }
        }

        /// <summary>
        /// The web app session of this request's browser session.
        /// </summary>
        protected WebAccessSession WASession
        {
            get { return WebAccessSession.GetSessionObject(Session); }
        }

        /// <summary>
        /// The culture names the page was rendered in.
        /// </summary>
        public string CultureName { get; set; }
        public string UICultureName { get; set; }

        /// <summary>
        /// Sends the request to the licence error page when the web app has no valid licence.
        /// </summary>
        protected void CheckLicense()
        {
            try
            {
                License.GetLicense();
            }
            catch (LicenseException ex)
            {
                Logger.LogImportantException(ex);
                Server.Transfer("~/LicenseError.aspx");
            }
        }

        /// <summary>
        /// What the browser told the session of its time zone offsets and number separators, for
        /// the page's script.
        /// </summary>
        protected BrowserLocaleInfo GetBrowserLocaleInfo()
        {
            WebAccessSessionInfo sessionInfo = WebAccessSessionInfo.GetCachedSessionInfo(Session.SessionID);
            return new BrowserLocaleInfo
            {
                initializedOffset = sessionInfo.InitializedOffset,
                utcOffset = sessionInfo.UTCOffset,
                dstOffset = sessionInfo.DSTOffset,
                thousandsSeparator = sessionInfo.BrowserNumberSeparators.ThousandsSeparator,
                decimalSeparator = sessionInfo.BrowserNumberSeparators.DecimalSeparator,
            };
        }
    }
}
