using System;
using System.Xml.XPath;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Wraps the security section. Flags are stored as "1" or "0", and any other value reads as
    /// false.
    /// </summary>
    public class SecuritySettings : ConfigNode
    {
        public SecuritySettings(XPathNavigator node)
            : base(node)
        {
        }

        public string AdminGroup
        {
            get
            {
                return GetAttribute("AdminGroup");
            }
            set
            {
                SetAttribute("AdminGroup", value);
            }
        }

        public Boolean AllowRemoteAccess
        {
            get
            {
                return GetAttribute("AllowRemoteAccess") == "1";
            }
            set
            {
                SetAttribute("AllowRemoteAccess", value ? "1" : "0");
            }
        }
    }
}
