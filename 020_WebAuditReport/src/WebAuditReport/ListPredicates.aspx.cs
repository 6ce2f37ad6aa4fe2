/*
 * Answers with a bare XML document: an items element with one item per criterion in the criterion
 * set found for a null field. Each item carries that criterion's localized, HTML-encoded name in a
 * Text attribute. If no such set exists, the list is empty.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;

namespace WebAuditReport
{
    public class ListPredicates : AuditPage
    {


        protected void Page_Load(object sender, EventArgs e)
        {
            XmlDocument xdom = new XmlDocument();
            XmlElement items = xdom.CreateElement("items");

            string noField = null;
            CriterionSet cs = param.criteria.Find(noField);
            if (cs != null)
            {
                foreach (Criterion c in cs)
                {
                    XmlElement item = xdom.CreateElement("item");
                    items.AppendChild(item);

                    XmlAttribute AttText = xdom.CreateAttribute("Text");
                    AttText.Value = Server.HtmlEncode(lString.localize(c.Name));
                    item.SetAttributeNode(AttText);

                    items.AppendChild(item);
                }
            }

            xdom.AppendChild(items);

            // Content and headers are cleared first, so the response holds only this XML.
            Response.Clear();
            Response.ClearHeaders();
            Response.ContentType = "text/xml";
            Response.Write(xdom.InnerXml);
        }
    }
}
