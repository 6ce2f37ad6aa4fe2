using DocusignIntegration.CredentialAPI;
using DocusignIntegration.DocuSignAPI;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DocusignIntegration.Helper
{
    /// <summary>
    /// Builds and sends envelopes for DSProxy, and signs the API user in on behalf of a sender.
    /// </summary>
    public static class EnvelopeHelper
    {
        /// <summary>
        /// The API user signs in for the sender: the sender's e-mail follows the API user's after a
        /// bar, both at sign-in and in the client's user name, and the service answers with the
        /// sender's accounts. Whether the sender may send in the account is for the service to say
        /// when an envelope goes out.
        /// </summary>
        public static void GetSendOnBehalfOf_Credentials(string soboUserName, string soboEmail, string apiKey, string apiAccountID,
            string apiEmail, string apiPassword, string apiUrl, out LoginResult loginResult, out APIServiceSoapClient proxy)
        {
            var credentialProxy = new CredentialSoapClient();
            loginResult = credentialProxy.Login(apiEmail + "|" + soboEmail, apiPassword, false);
            if (!loginResult.Success)
                throw new Exception(string.Format(DSStringTable.GetString("SENDER_LOGIN_FAILED_FORMAT"), soboUserName, soboEmail, loginResult.AuthenticationMessage));
            credentialProxy.Close();

            proxy = new APIServiceSoapClient("APIServiceSoap", apiUrl);
            proxy.ClientCredentials.UserName.UserName = string.Format("[{0}]{1}|{2}", apiKey, apiEmail, soboEmail);
            proxy.ClientCredentials.UserName.Password = apiPassword;
        }

        /// <summary>
        /// An envelope needs at least one document, and each document needs content.
        /// </summary>
        public static void ValidateDocumentData(List<DocumentData> docsData)
        {
            if (docsData == null || docsData.Count == 0)
                throw new Exception(DSStringTable.GetString("NO_DOCUMENTS"));
            for (int i = 0; i < docsData.Count; i++)
            {
                if (docsData[i].Data == null || docsData[i].Data.Length == 0)
                    throw new Exception(string.Format(DSStringTable.GetString("EMPTY_DOCUMENT_FORMAT"), i + 1));
            }
        }

        /// <summary>
        /// One recipient per filled-in role, numbered from 1. A role with neither name nor e-mail is
        /// an optional role left blank and is not sent. The type comes from the template when the
        /// envelope is sent.
        /// </summary>
        public static Recipient[] ConstructRecipients(Role[] roles)
        {
            var recipients = new List<Recipient>();
            foreach (Role role in roles ?? new Role[0])
            {
                if (string.IsNullOrWhiteSpace(role.UserName) && string.IsNullOrWhiteSpace(role.Email))
                    continue;
                uint id = (uint)recipients.Count + 1;
                recipients.Add(new Recipient
                {
                    ID = id,
                    UserName = role.UserName,
                    Email = role.Email,
                    SignerName = role.SignerName,
                    Note = role.Note,
                    RoleName = role.RoleName,
                    RoutingOrder = string.IsNullOrWhiteSpace(role.Order) ? (ushort)id : ushort.Parse(role.Order),
                });
            }
            return recipients.ToArray();
        }

        /// <summary>
        /// Assigns each recipient to the template role of its name.
        /// </summary>
        public static TemplateReferenceRoleAssignment[] CreateFinalRoleAssignments(Recipient[] recipients)
        {
            return recipients
                .Select(r => new TemplateReferenceRoleAssignment { RoleName = r.RoleName, RecipientID = r.ID })
                .ToArray();
        }

        /// <summary>
        /// Sends the documents in place of the template's own, in order, each in a reference to the
        /// same server template and roles. Every document's custom fields become envelope custom
        /// fields, and each recipient takes the type of its role in the template.
        /// </summary>
        public static EnvelopeStatus SendEnvelopeAsTemplate(APIServiceSoapClient proxy, string accountId, TemplateReference templateRef,
            EnvelopeInformation envelopeInfo, Recipient[] recipients, List<DocumentData> docsData, EnvelopeTemplate template)
        {
            Recipient[] templateRoles = template?.Envelope?.Recipients ?? new Recipient[0];
            foreach (Recipient recipient in recipients)
            {
                Recipient role = templateRoles.FirstOrDefault(r => r.RoleName == recipient.RoleName);
                if (role != null)
                    recipient.Type = role.Type;
            }

            envelopeInfo.AccountId = accountId;
            envelopeInfo.CustomFields = docsData
                .SelectMany(d => d.CustomFields)
                .Select(f => new CustomField { Name = f.Key, Value = f.Value })
                .ToArray();

            TemplateReference[] references = docsData.Select((d, i) => new TemplateReference
            {
                TemplateLocation = templateRef.TemplateLocation,
                Template = templateRef.Template,
                RoleAssignments = templateRef.RoleAssignments,
                Document = new Document
                {
                    ID = (i + 1).ToString(),
                    Name = string.Format("Document{0}.{1}", i + 1, d.Extension),
                    PDFBytes = d.Data,
                    FileExtension = d.Extension,
                },
            }).ToArray();

            return proxy.CreateEnvelopeFromTemplates(references, recipients, envelopeInfo, true);
        }
    }
}
