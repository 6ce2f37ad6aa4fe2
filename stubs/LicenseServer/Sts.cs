// Stand-in for the licence/directory server: the WS-Trust messages and (unsigned) SAML 2.0 assertions of its token service.
using System;
using System.Collections.Generic;
using System.Security;
using System.Xml;

namespace LicenseServer
{
    public static class Sts
    {
        public const string WSTrust = "http://docs.oasis-open.org/ws-sx/ws-trust/200512";
        public const string LFSts = "http://obnevio.com/namespaces/sts";
        public const string Saml2 = "urn:oasis:names:tc:SAML:2.0:assertion";
        public const string IssuerFormat = "urn:obnevio:names:tc:SAML:2.0:nameid-format:GarmevioLicenseServerAndRealm";
        public const string SessionKeyClaim = "http://obnevio.com/identity/claims/sessionkey";

        /// <summary>
        /// The elements of the request's ObnevioContext (RealmName, Username, Password, ...).
        /// </summary>
        public static Dictionary<string, string> ReadContext(string xmlRST)
        {
            var doc = new XmlDocument();
            doc.LoadXml(xmlRST);
            var context = new Dictionary<string, string>();
            foreach (XmlElement element in doc.GetElementsByTagName("ObnevioContext", LFSts))
            {
                foreach (XmlNode child in element.ChildNodes)
                {
                    if (child is XmlElement)
                        context[child.LocalName] = child.InnerText;
                }
            }
            return context;
        }

        /// <summary>
        /// The ID and session key of the assertion inside a Renew or Cancel request, or inside a
        /// bare assertion.
        /// </summary>
        public static bool ReadAssertion(string xml, out string id, out string sessionKey)
        {
            id = null;
            sessionKey = null;
            var doc = new XmlDocument();
            doc.LoadXml(xml);
            var assertion = doc.GetElementsByTagName("Assertion", Saml2);
            if (assertion.Count != 1)
                return false;
            id = ((XmlElement)assertion[0]).GetAttribute("ID");
            foreach (XmlElement attribute in ((XmlElement)assertion[0]).GetElementsByTagName("Attribute", Saml2))
            {
                if (attribute.GetAttribute("Name") == SessionKeyClaim)
                    sessionKey = attribute.InnerText;
            }
            return true;
        }

        /// <summary>
        /// Issues a new assertion for the session: issuer "host:port;realm", valid for the
        /// session's inactivity period.
        /// </summary>
        public static string IssueAssertion(Session session, string server, string realm)
        {
            DateTime now = DateTime.UtcNow;
            string id = "_" + Guid.NewGuid().ToString("N");
            session.NotOnOrAfter = now.AddMinutes(session.InactivityMinutes);
            session.AssertionIDs.Add(id);
            session.Assertion =
                "<Assertion xmlns=\"" + Saml2 + "\" ID=\"" + id + "\" IssueInstant=\"" + XmlConvert.ToString(now, XmlDateTimeSerializationMode.Utc) + "\" Version=\"2.0\">" +
                "<Issuer Format=\"" + IssuerFormat + "\">" + Escape(server + ";" + realm) + "</Issuer>" +
                "<Subject><NameID>" + Escape(session.User.Name) + "</NameID></Subject>" +
                "<Conditions NotBefore=\"" + XmlConvert.ToString(now.AddMinutes(-5), XmlDateTimeSerializationMode.Utc) + "\" NotOnOrAfter=\"" + XmlConvert.ToString(session.NotOnOrAfter, XmlDateTimeSerializationMode.Utc) + "\" />" +
                "<AttributeStatement>" +
                Attribute(SessionKeyClaim, session.Key) +
                Attribute("http://schemas.xmlsoap.org/ws/2005/05/identity/claims/name", session.User.Name) +
                Attribute("http://obnevio.com/identity/claims/sid", session.User.SIDString) +
                Attribute("http://obnevio.com/identity/claims/tokensignaturemode", "0") +
                Attribute("http://obnevio.com/identity/claims/renewalinactivitytimeout", session.InactivityMinutes.ToString()) +
                "</AttributeStatement></Assertion>";
            return session.Assertion;
        }

        public static string Response(string assertion)
        {
            return "<trust:RequestSecurityTokenResponseCollection xmlns:trust=\"" + WSTrust + "\"><trust:RequestSecurityTokenResponse>" +
                "<trust:TokenType>http://docs.oasis-open.org/wss/oasis-wss-saml-token-profile-1.1#SAMLV2.0</trust:TokenType>" +
                "<trust:RequestedSecurityToken>" + assertion + "</trust:RequestedSecurityToken>" +
                "</trust:RequestSecurityTokenResponse></trust:RequestSecurityTokenResponseCollection>";
        }

        public static string CancelResponse()
        {
            return "<trust:RequestSecurityTokenResponseCollection xmlns:trust=\"" + WSTrust + "\"><trust:RequestSecurityTokenResponse>" +
                "<trust:RequestedTokenCancelled />" +
                "</trust:RequestSecurityTokenResponse></trust:RequestSecurityTokenResponseCollection>";
        }

        private static string Attribute(string name, string value)
        {
            return "<Attribute Name=\"" + name + "\"><AttributeValue>" + Escape(value) + "</AttributeValue></Attribute>";
        }

        private static string Escape(string value)
        {
            return SecurityElement.Escape(value ?? "");
        }
    }
}
