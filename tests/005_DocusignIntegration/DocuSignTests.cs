using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.ServiceModel.Configuration;
using DocusignIntegration;
using DocusignIntegration.DocuSignAPI;
using Obnevio.Tests.Support;
using Xunit;

namespace Obnevio.Tests.ESignature
{
    /// <summary>
    /// Starts the e-signature stand-in with its sample data on the port of the sign-in endpoint in
    /// the configuration; the API address is the custom URL handed to SetAPICredentials.
    /// </summary>
    public class ESignatureFixture : IDisposable
    {
        public const string ApiEmail = "api.user@example.com", ApiPassword = "api-secret", AccountId = "51001";
        public const string SenderName = "Sam Sender", SenderEmail = "sam.sender@example.com";
        public const string PurchaseTemplate = "a1b2c3d4-purchase", LeaseTemplate = "e5f6a7b8-lease";
        public readonly ServerProcess Server;
        public string ApiUrl => Server.Url + "/api/3.0/api.asmx";

        public ESignatureFixture()
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ESignatureService.exe");
            var client = (ClientSection)ConfigurationManager.GetSection("system.serviceModel/client");
            Uri credentialUrl = client.Endpoints.Cast<ChannelEndpointElement>().Single(e => e.Name == "CredentialSoap").Address;
            Server = new ServerProcess("mono", port => "\"" + exe + "\" " + port, credentialUrl.Port);
        }

        /// <summary>
        /// Registers the API user for a repository and returns its proxy, sending for Sam Sender.
        /// </summary>
        public DSProxy SenderProxy(string repo)
        {
            DSProxyInfo.SetAPICredentials(ApiEmail, ApiPassword, "", ApiUrl, AccountId, repo);
            DSProxy proxy = DSProxy.GetProxy(repo);
            proxy.SOBOUserName = SenderName;
            proxy.SOBOEmail = SenderEmail;
            return proxy;
        }

        public void Dispose() => Server.Dispose();
    }

    public class DocuSignTests : IClassFixture<ESignatureFixture>
    {
        private readonly ESignatureFixture m_service;

        public DocuSignTests(ESignatureFixture service)
        {
            m_service = service;
        }

        [Fact]
        public void CredentialsAreValidatedAgainstTheService()
        {
            DSProxyInfo.SetAPICredentials(ESignatureFixture.ApiEmail, "wrong", "", m_service.ApiUrl, ESignatureFixture.AccountId, "badRepo");
            Assert.False(DSProxyInfo.DSHasValidAPIUserOnPremises("badRepo"));

            DSProxy proxy = m_service.SenderProxy("credentials");
            Assert.True(DSProxyInfo.DSHasValidAPIUserOnPremises("credentials"));
            Assert.True(proxy.ValidateCredentials(ESignatureFixture.SenderEmail, "sender-secret"));
            Assert.Equal(ESignatureFixture.SenderName, proxy.GetDocuSignUserNameByEmail(ESignatureFixture.SenderEmail, "sender-secret"));
            Assert.False(proxy.ValidateCredentials(ESignatureFixture.SenderEmail, "wrong"));
            // A sign-in without an e-mail fails as a wrong password does.
            Assert.False(proxy.ValidateCredentials(null, "sender-secret"));
            // Good credentials of a user outside the API user's account don't do either.
            Assert.False(proxy.ValidateCredentials("olga.outsider@example.com", "outsider-secret"));
        }

        [Fact]
        public void TemplatesAreListedAndDescribed()
        {
            DSProxy proxy = m_service.SenderProxy("templates");
            EnvelopeTemplateDefinition[] templates = proxy.GetDocuSignTemplates();
            Assert.Equal(new[] { "Lease with inventory", "Purchase agreement" }, templates.Select(t => t.Name).OrderBy(n => n));

            EnvelopeTemplate purchase = proxy.GetDocuSignTemplateByGUID(ESignatureFixture.PurchaseTemplate);
            Assert.Equal(new[] { "Buyer", "Seller", "Archive" }, purchase.Envelope.Recipients.Select(r => r.RoleName));
            Assert.Equal(RecipientTypeCode.CarbonCopy, purchase.Envelope.Recipients[2].Type);
            Assert.Equal("1 document, 3 pages", DSProxyInfo.GetEnvelopePageInfoString(purchase));
            Assert.Equal("2 documents", DSProxyInfo.GetEnvelopePageInfoString(proxy.GetDocuSignTemplateByGUID(ESignatureFixture.LeaseTemplate)));
        }

        [Fact]
        public void EnvelopeIsSentFromATemplateToTwoRecipients()
        {
            DSProxy proxy = m_service.SenderProxy("send");
            string subject = "Agreement " + Guid.NewGuid();
            var docs = new List<DocumentData> { new DocumentData(new byte[] { 37, 80, 68, 70 }, "pdf") };
            docs[0].CustomFields["LFGUID0001"] = Guid.NewGuid().ToString();
            Role[] roles =
            {
                new Role { RoleName = "Buyer", UserName = "Bea Buyer", Email = "bea.buyer@example.com", Order = "1" },
                new Role { RoleName = "Seller", UserName = "Sid Seller", Email = "sid.seller@example.com", Order = "2" },
                new Role { RoleName = "Archive", UserName = "", Email = "", Order = "3" },
            };
            Assert.True(proxy.SendDocuSignEnvelopeByTemplate("send", docs, ESignatureFixture.PurchaseTemplate, subject, "Please sign.", roles));

            var client = new APIServiceSoapClient("APIServiceSoap", m_service.ApiUrl);
            client.ClientCredentials.UserName.UserName = "[key]" + ESignatureFixture.ApiEmail;
            client.ClientCredentials.UserName.Password = ESignatureFixture.ApiPassword;
            EnvelopeStatus status = client.RequestStatuses(new EnvelopeStatusFilter { AccountId = ESignatureFixture.AccountId })
                .EnvelopeStatuses.Single(s => s.Subject == subject);
            Assert.Equal(EnvelopeStatusCode.Sent, status.Status);
            Assert.Equal(new[] { "bea.buyer@example.com", "sid.seller@example.com" }, status.RecipientStatuses.Select(r => r.Email));
            Assert.Equal(RecipientStatusCode.Sent, status.RecipientStatuses[0].Status);
            Assert.Equal(RecipientStatusCode.Created, status.RecipientStatuses[1].Status);
            Assert.All(status.RecipientStatuses, r => Assert.Equal(RecipientTypeCode.Signer, r.Type));
        }

        [Fact]
        public void ServiceErrorsOfASendAreReworded()
        {
            DSProxy proxy = m_service.SenderProxy("errors");
            var docs = new List<DocumentData> { new DocumentData(new byte[] { 1 }, "pdf") };
            Role[] roles = { new Role { RoleName = "Tenant", UserName = "Tia Tenant", Email = "tia@example.com", Order = "1" } };

            // The lease template holds two documents.
            var templateError = Assert.Throws<DocuSignTemplateErrorException>(() =>
                proxy.SendDocuSignEnvelopeByTemplate("errors", docs, ESignatureFixture.LeaseTemplate, "Lease", "", roles));
            Assert.StartsWith("The template requires exactly 2", templateError.Message);

            // A sender outside the account is named in the message.
            proxy.SOBOUserName = "Olga Outsider";
            proxy.SOBOEmail = "olga.outsider@example.com";
            var senderError = Assert.Throws<DocuSignGeneralException>(() =>
                proxy.SendDocuSignEnvelopeByTemplate("errors", docs, ESignatureFixture.PurchaseTemplate, "Purchase", "", roles));
            Assert.Equal("olga.outsider@example.com is not a member of the DocuSign account.", senderError.Message);
        }

        [Fact]
        public void AddressBooksOfApiUserAndSenderAreMerged()
        {
            AddressBookItem[] book = m_service.SenderProxy("addresses").GetAddressBook();
            Assert.Equal(new[] { "bea.buyer@example.com", "sid.seller@example.com" }, book.Select(i => i.Email).OrderBy(e => e));
        }
    }
}
