/*
 * Wraps one Trustee element, holding its name and type as attributes; the type is stored as the
 * enum member's name and parsed back case-sensitively, so text naming no member makes Enum.Parse
 * throw.
 */
using System;
using System.Xml.XPath;

namespace Obnevio.WebAccess.Common
{
    public class Trustee : ConfigNode
    {
        public Trustee(XPathNavigator node)
            : base(node)
        {
        }

        public string TrusteeName
        {
            get { return GetAttribute("TrusteeName"); }
            set { SetAttribute("TrusteeName", value); }
        }

        public TrusteeType TrusteeType
        {
            get { return (TrusteeType)Enum.Parse(typeof(TrusteeType), GetAttribute("TrusteeType")); }
            set { SetAttribute("TrusteeType", value.ToString()); }
        }
    }
}
