/*
 * Holds the automatic sign-in profile name, user name, password and login-prompt switch as
 * attributes of one configuration element; the getters supply fallbacks, so an unset element still
 * yields a usable profile name and a false prompt flag.
 */
using System;
using System.Xml.XPath;

namespace Obnevio.WebAccess.Common
{
    public class AutoLogon
        : ConfigNode, IAutoLogon
    {

        public AutoLogon(XPathNavigator node)
            : base(node)
        {
        }
        public string ProfileName
        {
            get
            {
                string profileName = this.GetAttribute("ProfileName", "");
                // An absent or empty attribute yields "WAAutoLogonProfile", so this getter never
                // returns null or empty.
                profileName = string.IsNullOrEmpty(profileName) ? "WAAutoLogonProfile" : profileName;
                return profileName;
            }
            set { this.SetAttribute("ProfileName", value); }
        }

        public string UserName
        {
            get { return this.GetAttribute("UserName"); }
            set { this.SetAttribute("UserName", value); }
        }
        public string Password
        {
            get { return this.GetAttribute("Password"); }
            set { this.SetAttribute("Password", value); }
        }
        public bool PromptForLogin
        {
            get
            {
                string prompt = this.GetAttribute("PromptForLogin", "");
                // Matches "true" ignoring case, so "TRUE" reads true while "1", "yes" or a missing
                // value read false; the setter writes lowercase "true" or "false".
                if (string.Equals(prompt, "true", System.StringComparison.InvariantCultureIgnoreCase))
                {
 return true;
                }
                else
                {
 return false;
                }
            }
            set
            {
                if (value == true)
                {
                    this.SetAttribute("PromptForLogin", "true");
                }
                else
                {
                    this.SetAttribute("PromptForLogin", "false");
                }
            }
        }
    }
}
