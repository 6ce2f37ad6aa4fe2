/*
 * Holds mail-server settings (host, port, SSL, timeout, credentials, the EWSUrl address and its
 * account, reply address and name, and two text flags) as attributes of one configuration element.
 * Numbers are parsed on read, with 0 when absent, and most setters call ToString on their value.
 */
using System;
using System.Xml.XPath;

namespace Obnevio.WebAccess.Common
{
    public partial class MailSettings
        : ConfigNode
    {
        public MailSettings(XPathNavigator node)
            : base(node)
        {
        }

        public string Host
        {
            get
            {
                return GetAttribute("Host");
            }
            set
            {
                SetAttribute("Host", value);
            }
        }

        public int Port
        {
            get
            {
                // Missing or empty gives 0; other text goes to int.Parse, which throws
                // FormatException for non-digits and OverflowException beyond Int32.
                if (String.IsNullOrEmpty(GetAttribute("Port")))
                    return 0;
                return int.Parse(GetAttribute("Port"));
            }
            set
            {
                SetAttribute("Port", value.ToString());
            }
        }

        public bool UseSSL
        {
            get
            {
                // The attribute is EnableSSL; the setter writes bool.ToString(), "True" or
                // "False", and the getter hands any non-empty text to StringUtil.IsYesTrueOrOne.
                if (String.IsNullOrEmpty(GetAttribute("EnableSSL")))
                    return false;
                return StringUtil.IsYesTrueOrOne(GetAttribute("EnableSSL"));
            }
            set
            {
                SetAttribute("EnableSSL", value.ToString());
            }
        }

        public int Timeout
        {
            get
            {
                // Same rule as Port: 0 when missing, otherwise int.Parse with its exceptions.
                if (String.IsNullOrEmpty(GetAttribute("Timeout")))
                    return 0;
                return int.Parse(GetAttribute("Timeout"));
            }
            set
            {
                SetAttribute("Timeout", value.ToString());
            }
        }

        public string User
        {
            get
            {
                return GetAttribute("User");
            }
            set
            {
                // ToString on a string returns it unchanged, but a null value throws
                // NullReferenceException here and in each string setter below; Host's setter
                // passes its value straight through.
                SetAttribute("User", value.ToString());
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
                // The password is kept as attribute text and read back as written.
                SetAttribute("Password", value.ToString());
            }
        }

        public string EWSUrl
        {
            get
            {
                return GetAttribute("EWSUrl");
            }
            set
            {
                SetAttribute("EWSUrl", value.ToString());
            }
        }

        public string EWSUser
        {
            get
            {
                return GetAttribute("EWSUser");
            }
            set
            {
                SetAttribute("EWSUser", value.ToString());
            }
        }

        public string EWSPassword
        {
            get
            {
                return GetAttribute("EWSPassword");
            }
            set
            {
                SetAttribute("EWSPassword", value.ToString());
            }
        }

        public string Verified
        {
            get
            {
                // Verified and PasswordRequired are plain strings here, with no parsing or default
                // applied.
                return GetAttribute("Verified");
            }
            set
            {
                SetAttribute("Verified", value.ToString());
            }
        }

        public string ReplyEmail
        {
            get
            {
                return GetAttribute("ReplyEmail");
            }
            set
            {
                SetAttribute("ReplyEmail", value.ToString());
            }
        }

        public string ReplyDisplayName
        {
            get
            {
                return GetAttribute("ReplyDisplayName");
            }
            set
            {
                SetAttribute("ReplyDisplayName", value.ToString());
            }
        }

        public string PasswordRequired
        {
            get
            {
                return GetAttribute("PasswordRequired");
            }
            set
            {
                SetAttribute("PasswordRequired", value.ToString());
            }
        }
    }
}
