/*
 * Serves an OpenSearch description document that lets a browser add a search provider for one
 * repository. The repository comes from the "db" request value, or from the page's current
 * repository when that value is absent. The base address is the request URL cut at its last slash,
 * and both search templates are built on it. The XML is assembled by hand and sent as a download
 * named my.osdx. The response is then ended so nothing else is written after it.
 */
using System;
using System.Web;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.UtilControls;
using Obnevio.WebAccess.Dialogs;
using Obnevio.WebAccess.Resources;
#region Using Directives

using System.Text;
using System.Data;
using System.Security;

#endregion

namespace Obnevio.WebAccess
{
    /// <summary>
    /// Creates a service search for local client.
    /// </summary>
    public class SearchProvider : ConnectedPage
    {
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);

                string dbToSearch = Request["db"] != null ? Request["db"] : this.RepositoryName;

                string url = this.Context.Request.Url.ToString();
                // Cutting at the last "/" drops the page name, so a request for
                // .../wa/SearchProvider.aspx gives .../wa and the templates point at sibling
                // pages.
                url = url.Substring(0, url.LastIndexOf("/"));

                // IE7+ and Firefox
                Response.AddHeader("Content-Disposition", "attachment; filename=my.osdx");
                
                Response.ContentType = "application/octet-stream";

                StringBuilder sbXml = new StringBuilder();

                sbXml.Append(@"<?xml version=""1.0"" encoding=""UTF-8""?>");

                // HTML version
                sbXml.Append(@"<OpenSearchDescription xmlns=""http://a9.com/-/spec/opensearch/1.1/"" xmlns:ms-ose=""http://schemas.microsoft.com/opensearchext/2009/"">");
                // The repository name is escaped three ways. As element text it is only
                // XML-escaped. Inside the templates it is first URL-encoded for the query string
                // and then XML-escaped for the attribute. The base URL is only XML-escaped.
                string dbText = SecurityElement.Escape(dbToSearch ?? string.Empty);
                string dbQuery = SecurityElement.Escape(Uri.EscapeDataString(dbToSearch ?? string.Empty));
                string urlAttr = SecurityElement.Escape(url);

                sbXml.Append(string.Format("<ShortName>Obnevio: {0}</ShortName>", dbText));

                sbXml.Append(string.Format("<Description>{0} ({1})</Description>", SecurityElement.Escape(StringTable.GetString("SEARCH_WEB_ACCESS")), dbText));

                ConnectionManager conManager = ConnectionManager.GetConnectionManager(this.Session);
                // The curly-brace placeholders are OpenSearch template parameters the browser
                // fills in; "&amp;" is required because the template is an XML attribute.
                sbXml.Append(string.Format("<Url type=\"application/rss+xml\" template=\"{0}/OpenSearchRSS.aspx?db={1}&amp;form_keyword={2}&amp;start={3}&amp;cnt={4}\"/>",
                                           urlAttr, dbQuery, "{searchTerms}", "{startIndex}", "{count}"));

                // Here the search term goes in the fragment after "#", which browsers do not send
                // to the server, so Index.aspx can only see it on the client side.
                sbXml.Append(string.Format("<Url type=\"text/html\" template=\"{0}/Index.aspx?db={1}#quicksearch={2};view=search\"/>", urlAttr, dbQuery, "{searchTerms}"));

                sbXml.Append(@"<ms-ose:MaximumResultCount>100</ms-ose:MaximumResultCount>");
                sbXml.Append(@"</OpenSearchDescription>");

                Response.Write(sbXml.ToString());
                Response.End();
            }
            catch (Exception ex)
            {
                Common.Logger.LogImportantException(ex);
                throw;
            }
        }
    }
}
