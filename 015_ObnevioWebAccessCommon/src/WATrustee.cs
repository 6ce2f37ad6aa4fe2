/*
 * Exposes a trustee's name and type as attributes of the XML configuration node it wraps.
 */
using System.Xml.XPath;

namespace Obnevio.WebAccess.Common
{
    public class WATrustee : ConfigNode
    {
        public WATrustee(XPathNavigator node)
            : base(node)
        {
        }

        public string TrusteeName
        {
            get
            {
                return GetAttribute("TrusteeName");
            }
            set
            {
                SetAttribute("TrusteeName", value);
            }
        }

        public TrusteeSource TrusteeType
        {
            get
            {
                // Enum.Parse is case-sensitive here and throws if the stored text is not a
                // TrusteeSource member name. The setter writes value.ToString(), so values it
                // stores read back correctly.
                return (TrusteeSource)System.Enum.Parse(typeof(TrusteeSource), GetAttribute("TrusteeType"));
            }
            set
            {
                SetAttribute("TrusteeType", value.ToString());
            }
        }
    }
}
