/*
 * Builds an OpenSearch description document for the database named by the "db" parameter. The
 * image and the search URL template point at the folder of the "path" parameter. The document is
 * written as text/xml, then the response is ended. Any exception is logged and rethrown.
 */
using System;
using System.Web;
using System.Xml;

namespace Obnevio.WebAccess
{
    /// <summary>
    /// Creates an OpenSearch description file for the current database to be used
    /// with the browser's search API.
    /// </summary>
    public class OpenSearch : System.Web.UI.Page
    {
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);

                XmlDocument xDoc = new XmlDocument();

                // Each element is created in this namespace, so the root declares it once and the
                // children share it.
                string ns = "http://a9.com/-/spec/opensearch/1.1/";

                string path = Request["path"];
                path = path.Substring(0, path.LastIndexOf("/"));

                //Build OpenSearch file for the requested database and add to the xml document
                XmlElement root = xDoc.CreateElement("OpenSearchDescription", ns);
                xDoc.AppendChild(root);

                //Set ShortName
                XmlElement shortName = xDoc.CreateElement("ShortName", ns);
                shortName.InnerText = "Obnevio: " + Request["db"];
                root.AppendChild(shortName);

                //Set Description
                XmlElement description = xDoc.CreateElement("Description", ns);
                root.AppendChild(description);

                //Set InputEncoding
                XmlElement inputEncoding = xDoc.CreateElement("InputEncoding", ns);
                inputEncoding.InnerText = "UTF-8";
                root.AppendChild(inputEncoding);

                //Set Image
                XmlElement image = xDoc.CreateElement("Image", ns);
                image.SetAttribute("height", "16");
                image.SetAttribute("width", "16");
                image.SetAttribute("type", "image/x-icon");
                image.InnerText = path + "/favicon16.ico";
                root.AppendChild(image);

                //Set Url
                XmlElement url = xDoc.CreateElement("Url", ns);
                url.SetAttribute("type", "text/html");
                string urlTemplateFormat =
                "{0}/Index.aspx?db={1}&i={2}#quicksearch={2};view=search";

                url.SetAttribute("template",
                    string.Format(urlTemplateFormat, path, Request["db"], "{searchTerms}"));
                root.AppendChild(url);


                Response.ContentType = "text/xml";
                using (XmlWriter w = XmlWriter.Create(Response.Output))
                {
                    xDoc.WriteTo(w);
                    w.Flush();
                }

                // Ending here keeps the page from rendering further output after the XML.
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
