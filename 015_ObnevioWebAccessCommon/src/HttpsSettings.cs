/*
 * Maps an HTTPS config element: Redirect defaults to true, and Authority is checked before it is
 * stored.
 */
using System;
using System.Xml.XPath;

namespace Obnevio.WebAccess.Common
{
    internal class HttpsSettings : ConfigNode, IHttpsSettings
    {
        public HttpsSettings(XPathNavigator node) : base(node)
        {
        }

        public bool Redirect
        {
            get 
            {
                return StringUtil.GetBooleanValue(GetAttribute("Redirect"), true);
            }
            set
            {
                SetAttribute("Redirect", value.ToString());
            }
        }

        public string Authority
        {
            get
            {
                return GetAttribute("Authority");
            }
            set
            {
                // Constructing the Uri throws on a value that can't form an https URI, so nothing
                // is written in that case.
                new Uri("https://" + value);
                SetAttribute("Authority", value.ToString()); 
            }
        }
    }
}
