using System;
using System.Web;
using System.Web.UI;

using Obnevio.WebAccess.Common;

namespace Obnevio.WebAccess
{
    /// <summary>
    /// Represents a page that disables caching.
    /// </summary>
    public class ExpiringPage: WebAccessPage
    {
        /// <summary>
        /// Disables caching for the page.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                // Expiry now, no-cache, no-store and Expires -1 together keep browsers and proxies
                // from reusing the page.
                Response.ExpiresAbsolute = DateTime.Now;
                Response.Cache.SetCacheability(HttpCacheability.NoCache);
                Response.Cache.AppendCacheExtension("no-store, must-revalidate");
                Response.Expires = -1;
            }
            catch (Exception ex)
            {
                // A failure here is logged and does not stop the page from loading.
                Logger.LogCriticalException(ex);
            }

            base.OnLoad(e);
        }
    }
}
