/*
 * Maps the e-signature connection settings of a configuration element onto typed properties and
 * the IDocuSignSettings interface. Text values pass straight through the base class's encoded
 * attribute storage. Flags are kept as text: the class writes "True" or "False" and reads them
 * back through StringUtil.IsYesTrueOrOne. Two encrypted-marker attributes are exposed as public
 * strings and as interface bools.
 */
using System.Xml.XPath;

namespace Obnevio.WebAccess.Common
{
    public class DocuSignSettings : ConfigNode, IDocuSignSettings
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
                this.SetAttribute("APIUrl", value.ToString());
            }
        }

        /// <summary>
        /// Stored as "True" or "False". The getter tests the text with StringUtil.IsYesTrueOrOne
        /// rather than with bool parsing.
        /// </summary>
        public bool UseCustomAPIUrl
        {
            get
            {
                return StringUtil.IsYesTrueOrOne(GetAttribute("UseCustomAPIUrl"));
            }
            set
            {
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

        /// <summary>
        /// This is the public text view of the attribute. The explicit interface property below
        /// reads and writes the same attribute as a bool, so both views share one stored value.
        /// </summary>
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

        /// <summary>
        /// Paired with the PasswordEncrypted attribute below, which callers through
        /// IDocuSignSettings see as a bool.
        /// </summary>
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

        /// <summary>Whether signing requests go to the e-signature service (attribute DocusignEnabled).</summary>
        public bool DocusignEnabled
        {
            get { return StringUtil.IsYesTrueOrOne(GetAttribute("DocusignEnabled")); }
            set { this.SetAttribute("DocusignEnabled", value ? "True" : "False"); }
        }

        // The encrypted flags are kept as text here; as the interface's flags they read as yes/no.
        bool IDocuSignSettings.APIAccountIdEncrypted
        {
            get { return StringUtil.IsYesTrueOrOne(APIAccountIdEncrypted); }
            set { APIAccountIdEncrypted = value ? "True" : "False"; }
        }

        /// <summary>
        /// Example: setting the interface flag to true stores "True" in the PasswordEncrypted
        /// attribute, and the public string property then returns "True".
        /// </summary>
        bool IDocuSignSettings.PasswordEncrypted
        {
            get { return StringUtil.IsYesTrueOrOne(PasswordEncrypted); }
            set { PasswordEncrypted = value ? "True" : "False"; }
        }
    }
}
