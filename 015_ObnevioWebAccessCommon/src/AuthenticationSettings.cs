/*
 * Exposes the cookie-authentication mode and the Windows sign-in box switch as attributes of one
 * configuration element, read and written through ConfigNode's GetAttribute and SetAttribute.
 */
using System;
using System.Xml.XPath;

namespace Obnevio.WebAccess.Common
{
    public class AuthenticationSettings
        : ConfigNode
    {
        public AuthenticationSettings(XPathNavigator node)
            : base(node)
        {
        }

        public CookieAuthenticationMode CookieAuthenticationMode
        {
            get
            {
                string attribute = this.GetAttribute("CookieAuthentication");

                if (!string.IsNullOrEmpty(attribute))
                {
                    // Enum.Parse matches the member name case-sensitively and throws
                    // ArgumentException for text naming no member; a missing or empty attribute
                    // skips parsing and yields AnyProfile.
                    object mode = Enum.Parse(typeof(CookieAuthenticationMode), attribute);

                    if (mode != null)
                    {
                        return (CookieAuthenticationMode)mode;
                    }
                }
                return Obnevio.WebAccess.Common.CookieAuthenticationMode.AnyProfile;
            }
            set
            {
                this.SetAttribute("CookieAuthentication", value.ToString());
            }
        }

        public bool ShowWinAuthBox
        {
            get
            {
                // Only the exact text "1" reads as true.
                return this.GetAttribute("ShowWinAuthBox") == "1";
            }
            set
            {
                this.SetAttribute("ShowWinAuthBox", value ? "1" : "0");
            }
        }
    }
}
