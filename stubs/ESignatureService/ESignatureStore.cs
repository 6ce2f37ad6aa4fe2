// Stand-in for the e-signature SOAP service: its users, accounts, templates, address books and envelopes, and the operations on them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace ESignatureService
{
    /// <summary>
    /// Works on the data file's elements as they are: User (ID, Email, Password, UserName) and
    /// Account (ID, Name) holding Member (User), Template (ID, Name, Description, PageCount,
    /// Subject, EmailBlurb, with Document and Role) and AddressBookItem (Owner, AddressBookID,
    /// UserName, Email). Sent envelopes are kept in memory as the status the service reports.
    /// </summary>
    public class ESignatureStore
    {
        public static readonly XNamespace CredentialNs = "http://www.docusign.net/API/Credential";
        public static readonly XNamespace ApiNs = "http://www.docusign.net/API/3.0";
        private const string NotAMember = "The UserID does not have a valid membership in this Account.";
        private const string Incomplete = "The Envelope is not Complete. A Complete Envelope Requires Documents, Recipients, Tabs, and a Subject Line.";

        private readonly XElement m_data;
        private readonly List<KeyValuePair<string, XElement>> m_envelopes = new List<KeyValuePair<string, XElement>>();

        public ESignatureStore(XElement data)
        {
            m_data = data;
        }

        #region Sign-in
        private XElement UserByEmail(string email)
        {
            return m_data.Elements("User").FirstOrDefault(u => string.Equals((string)u.Attribute("Email"), email, StringComparison.OrdinalIgnoreCase));
        }

        private XElement UserByIdOrEmail(string idOrEmail)
        {
            return m_data.Elements("User").FirstOrDefault(u => (string)u.Attribute("ID") == idOrEmail) ?? UserByEmail(idOrEmail);
        }

        /// <summary>
        /// Login(Email, Password, ReturnBaseUrl). An e-mail of the form "signer|sender" signs the
        /// signer in and answers with the sender's accounts (sending on behalf of another user).
        /// </summary>
        public XElement Login(XElement request)
        {
            if (request.Name.LocalName != "Login")
                throw new ServiceFault("Operation " + request.Name.LocalName + " is not served.");
            string[] emails = (Value(request, "Email") ?? "").Split('|');
            XElement signer = UserByEmail(emails[0]);
            XElement user = emails.Length > 1 ? UserByEmail(emails[1]) : signer;

            string message = null;
            if (signer == null || (string)signer.Attribute("Password") != Value(request, "Password"))
                message = "The e-mail or the password is not valid.";
            else if (user == null)
                message = "No user has the e-mail " + emails[1] + ".";

            XNamespace ns = CredentialNs;
            var result = new XElement(ns + "LoginResult", new XElement(ns + "Success", message == null ? "true" : "false"));
            if (message != null)
            {
                result.Add(new XElement(ns + "AuthenticationMessage", message));
            }
            else
            {
                result.Add(new XElement(ns + "Accounts", AccountsOf(user).Select(a => new XElement(ns + "Account",
                    new XElement(ns + "AccountID", (string)a.Attribute("ID")),
                    new XElement(ns + "AccountName", (string)a.Attribute("Name")),
                    new XElement(ns + "UserID", (string)user.Attribute("ID")),
                    new XElement(ns + "UserName", (string)user.Attribute("UserName")),
                    new XElement(ns + "Email", (string)user.Attribute("Email"))))));
            }
            return new XElement(ns + "LoginResponse", result);
        }

        /// <summary>
        /// Basic authentication with the user name "[IntegratorKey]User" or
        /// "[IntegratorKey]User|SenderEmail", where User is a user ID or e-mail and the password is
        /// that user's. Returns the user the call acts for, or null.
        /// </summary>
        public XElement Authenticate(string authorization)
        {
            if (authorization == null || !authorization.StartsWith("Basic ")) return null;
            string pair = Encoding.UTF8.GetString(Convert.FromBase64String(authorization.Substring(6)));
            int colon = pair.IndexOf(':');
            int keyEnd = pair.IndexOf(']');
            if (colon < 0 || !pair.StartsWith("[") || keyEnd < 2 || keyEnd > colon) return null;

            string[] names = pair.Substring(keyEnd + 1, colon - keyEnd - 1).Split('|');
            XElement signer = UserByIdOrEmail(names[0]);
            if (signer == null || (string)signer.Attribute("Password") != pair.Substring(colon + 1)) return null;
            return names.Length > 1 ? UserByEmail(names[1]) : signer;
        }
        #endregion

        #region API
        public XElement Call(XElement caller, XElement request)
        {
            string op = request.Name.LocalName;
            XElement result;
            switch (op)
            {
                case "RequestTemplates":
                    result = new XElement(ApiNs + "RequestTemplatesResult",
                        MemberAccount(caller, Value(request, "AccountID")).Elements("Template").Select(TemplateDefinition));
                    break;
                case "RequestTemplate":
                    result = Template(caller, Value(request, "TemplateID"), "RequestTemplateResult");
                    break;
                case "GetAddressBookItems":
                    result = new XElement(ApiNs + "GetAddressBookItemsResult",
                        MemberAccount(caller, Value(request, "AccountID")).Elements("AddressBookItem")
                            .Where(i => (string)i.Attribute("Owner") == (string)caller.Attribute("ID"))
                            .Select(i => E("AddressBookItem", E("AddressBookID", i.Attribute("AddressBookID")), E("Email", i.Attribute("Email")), E("UserName", i.Attribute("UserName")))));
                    break;
                case "CreateEnvelopeFromTemplates":
                    result = CreateEnvelopeFromTemplates(caller, request);
                    break;
                case "RequestStatuses":
                    {
                        string accountId = (string)MemberAccount(caller, Value(request.Element(ApiNs + "EnvelopeStatusFilter"), "AccountId")).Attribute("ID");
                        XElement[] statuses = m_envelopes.Where(e => e.Key == accountId).Select(e => e.Value).ToArray();
                        result = E("RequestStatusesResult", E("ResultSetSize", statuses.Length), E("EnvelopeStatuses", statuses));
                    }
                    break;
                default:
                    throw new ServiceFault("Operation " + op + " is not served.");
            }
            return E(op + "Response", result);
        }

        private IEnumerable<XElement> AccountsOf(XElement user)
        {
            return m_data.Elements("Account").Where(a => a.Elements("Member").Any(m => (string)m.Attribute("User") == (string)user.Attribute("ID")));
        }

        private XElement MemberAccount(XElement caller, string accountId)
        {
            XElement account = AccountsOf(caller).FirstOrDefault(a => (string)a.Attribute("ID") == accountId);
            if (account == null) throw new ServiceFault(NotAMember);
            return account;
        }

        private XElement FindTemplate(XElement caller, string templateId)
        {
            XElement template = m_data.Elements("Account").Elements("Template").FirstOrDefault(t => (string)t.Attribute("ID") == templateId);
            if (template == null) throw new ServiceFault("The template " + templateId + " was not found.");
            MemberAccount(caller, (string)template.Parent.Attribute("ID"));
            return template;
        }

        private static XElement TemplateDefinition(XElement template)
        {
            return E("EnvelopeTemplateDefinition",
                E("TemplateID", template.Attribute("ID")),
                E("Name", template.Attribute("Name")),
                E("TemplateDescription", template.Attribute("Description")),
                E("PageCount", template.Attribute("PageCount")));
        }

        private XElement Template(XElement caller, string templateId, string resultName)
        {
            XElement template = FindTemplate(caller, templateId);
            return E(resultName,
                TemplateDefinition(template),
                E("Envelope",
                    E("AccountId", template.Parent.Attribute("ID")),
                    E("Subject", template.Attribute("Subject")),
                    E("EmailBlurb", template.Attribute("EmailBlurb")),
                    E("Recipients", template.Elements("Role").Select(r => E("Recipient",
                        E("ID", r.Attribute("ID")), E("Type", r.Attribute("Type")), E("RoutingOrder", r.Attribute("RoutingOrder")), E("RoleName", r.Attribute("RoleName"))))),
                    E("Documents", template.Elements("Document").Select(d => E("Document", E("ID", d.Attribute("ID")), E("Name", d.Attribute("Name")))))));
        }

        /// <summary>
        /// CreateEnvelopeFromTemplates(TemplateReferences, Recipients, EnvelopeInformation,
        /// ActivateEnvelope). The documents of the references, in order, take the place of the
        /// template's, so their number must match; each recipient must be assigned to a role of the
        /// template. An activated envelope goes to the recipients of the lowest routing order first.
        /// </summary>
        private XElement CreateEnvelopeFromTemplates(XElement caller, XElement request)
        {
            XElement info = request.Element(ApiNs + "EnvelopeInformation");
            XElement account = MemberAccount(caller, Value(info, "AccountId"));
            XElement[] references = request.Element(ApiNs + "TemplateReferences")?.Elements(ApiNs + "TemplateReference").ToArray() ?? new XElement[0];
            XElement[] recipients = request.Element(ApiNs + "Recipients")?.Elements(ApiNs + "Recipient").ToArray() ?? new XElement[0];
            XElement[] documents = references.Select(r => r.Element(ApiNs + "Document")).Where(d => d != null).ToArray();
            string subject = Value(info, "Subject");
            if (references.Length == 0 || documents.Length == 0 || recipients.Length == 0 || string.IsNullOrWhiteSpace(subject))
                throw new ServiceFault(Incomplete);

            string[] templateIds = references.Select(r => Value(r, "Template")).Distinct().ToArray();
            if (templateIds.Length > 1) throw new ServiceFault("Only one server template per envelope is served.");
            XElement template = FindTemplate(caller, templateIds[0]);
            if (template.Parent != account) throw new ServiceFault("The template " + templateIds[0] + " was not found.");
            int templateDocuments = template.Elements("Document").Count();
            if (documents.Length != templateDocuments)
                throw new ServiceFault(string.Format("The template requires exactly {0} document(s), but the envelope has {1}.", templateDocuments, documents.Length));

            var assignments = references[0].Element(ApiNs + "RoleAssignments")?.Elements().ToDictionary(a => Value(a, "RecipientID"), a => Value(a, "RoleName")) ?? new Dictionary<string, string>();
            bool activate = Value(request, "ActivateEnvelope") == "true";
            var statuses = new List<XElement>();
            foreach (XElement recipient in recipients)
            {
                string roleName;
                assignments.TryGetValue(Value(recipient, "ID"), out roleName);
                XElement role = template.Elements("Role").FirstOrDefault(r => (string)r.Attribute("RoleName") == roleName);
                if (role == null) throw new ServiceFault("The recipient " + Value(recipient, "Email") + " is not assigned to a role of the template.");
                statuses.Add(E("RecipientStatus",
                    E("Type", Value(recipient, "Type")),
                    E("Email", Value(recipient, "Email")),
                    E("UserName", Value(recipient, "UserName")),
                    E("RoutingOrder", int.Parse(Value(recipient, "RoutingOrder")))));
            }
            int first = statuses.Min(s => (int)s.Element(ApiNs + "RoutingOrder"));
            foreach (XElement status in statuses)
                status.Add(E("Status", activate && (int)status.Element(ApiNs + "RoutingOrder") == first ? "Sent" : "Created"));

            XElement envelope = E("EnvelopeStatus",
                E("EnvelopeID", Guid.NewGuid().ToString()),
                E("Subject", subject),
                E("Status", activate ? "Sent" : "Created"),
                E("RecipientStatuses", statuses));
            m_envelopes.Add(new KeyValuePair<string, XElement>((string)account.Attribute("ID"), envelope));
            return new XElement(ApiNs + "CreateEnvelopeFromTemplatesResult", envelope.Elements());
        }
        #endregion

        private static XElement E(string name, params object[] content)
        {
            return new XElement(ApiNs + name, content.Select(c => c is XAttribute a ? a.Value : c));
        }

        private static string Value(XElement parent, string name)
        {
            return parent == null ? null : (string)parent.Elements().FirstOrDefault(e => e.Name.LocalName == name);
        }
    }
}
