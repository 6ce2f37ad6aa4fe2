// Stand-in for the audit service's directory-server (LFDS) sign-in settings.
using System;
using System.Xml.Serialization;

namespace AuditRemoting
{
    public class LfdsSettings
    {
        public string WebStsUrl, AuditUrlText, Database, Organization, UserName, Password;

        [XmlIgnore]
        public bool IsEnabled
        {
            get { return !string.IsNullOrEmpty(WebStsUrl); }
        }

        [XmlIgnore]
        public Uri WebSts
        {
            get { return new Uri(WebStsUrl); }
        }

        [XmlIgnore]
        public Uri AuditUrl
        {
            get { return new Uri(AuditUrlText); }
        }
    }
}
