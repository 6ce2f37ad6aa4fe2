using System.Xml.XPath;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Account and credential settings for the e-signing service, stored as plain element
    /// attributes.
    /// </summary>
    public class DocuSignSettings : ConfigNode
    {
        public DocuSignSettings(XPathNavigator node)
            : base(node)
        {
        }

        public string APIUrl
        {
            get
            {
                return GetAttribute("APIUrl");
            }
            set
            {
                // ToString on a null value throws here, so clearing an attribute needs an empty
                // string.
                this.SetAttribute("APIUrl", value.ToString());
            }
        }

        public bool UseCustomAPIUrl
        {
            get
            {
                return StringUtil.IsYesTrueOrOne(GetAttribute("UseCustomAPIUrl"));
            }
            set
            {
                // Stored as "True"/"False" so IsYesTrueOrOne reads it back.
                this.SetAttribute("UseCustomAPIUrl", value ? "True" : "False");
            }
        }

        public string APIAccountId
        {
            get
            {
                return GetAttribute("APIAccountId");
            }
            set
            {
                this.SetAttribute("APIAccountId", value.ToString());
            }
        }

        public string APIAccountIdEncrypted
        {
            get
            {
                return GetAttribute("APIAccountIdEncrypted");
            }
            set
            {
                this.SetAttribute("APIAccountIdEncrypted", value.ToString());
            }
        }

        public string APIUserEmail
        {
            get
            {
                return GetAttribute("APIUserEmail");
            }
            set
            {
                this.SetAttribute("APIUserEmail", value.ToString());
            }
        }

        public string Password
        {
            get
            {
                return GetAttribute("Password");
            }
            set
            {
                this.SetAttribute("Password", value.ToString());
            }
        }

        public string PasswordEncrypted
        {
            get
            {
                return GetAttribute("PasswordEncrypted");
            }
            set
            {
                this.SetAttribute("PasswordEncrypted", value.ToString());
            }
        }

        public string IntegratorsKey
        {
            get
            {
                return GetAttribute("IntegratorsKey");
            }
            set
            {
                this.SetAttribute("IntegratorsKey", value.ToString());
            }
        }
    }
}
