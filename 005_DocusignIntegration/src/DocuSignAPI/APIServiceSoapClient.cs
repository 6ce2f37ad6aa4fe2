namespace DocusignIntegration.DocuSignAPI {
    using System.Diagnostics;
    using System.ComponentModel;
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class APIServiceSoapClient : System.ServiceModel.ClientBase<DocusignIntegration.DocuSignAPI.APIServiceSoap>, DocusignIntegration.DocuSignAPI.APIServiceSoap {
        
        public APIServiceSoapClient() {
        }
        
        public APIServiceSoapClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public APIServiceSoapClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public APIServiceSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public APIServiceSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public DocusignIntegration.DocuSignAPI.EnvelopeStatus CreateEnvelope(DocusignIntegration.DocuSignAPI.Envelope Envelope) {
            return base.Channel.CreateEnvelope(Envelope);
        }
        
        public DocusignIntegration.DocuSignAPI.EnvelopeStatus CreateAndSendEnvelope(DocusignIntegration.DocuSignAPI.Envelope Envelope) {
            return base.Channel.CreateAndSendEnvelope(Envelope);
        }
        
        public DocusignIntegration.DocuSignAPI.EnvelopeStatus SendEnvelope(string EnvelopeId, string AccountId) {
            return base.Channel.SendEnvelope(EnvelopeId, AccountId);
        }
        
        public DocusignIntegration.DocuSignAPI.CorrectionStatus CorrectAndResendEnvelope(DocusignIntegration.DocuSignAPI.Correction Correction) {
            return base.Channel.CorrectAndResendEnvelope(Correction);
        }
        
        public DocusignIntegration.DocuSignAPI.EnvelopePDF RequestPDFNoWaterMark(string EnvelopeID) {
            return base.Channel.RequestPDFNoWaterMark(EnvelopeID);
        }
        
        public DocusignIntegration.DocuSignAPI.EnvelopePDF RequestPDFWithOptions(string EnvelopeID, DocusignIntegration.DocuSignAPI.PDFOptions PDFOptions) {
            return base.Channel.RequestPDFWithOptions(EnvelopeID, PDFOptions);
        }
        
        public DocusignIntegration.DocuSignAPI.EnvelopePDF RequestPDFRecipientsView(string EnvelopeID, string RecipientName, string RecipientEmail, DocusignIntegration.DocuSignAPI.PDFOptions PDFOptions) {
            return base.Channel.RequestPDFRecipientsView(EnvelopeID, RecipientName, RecipientEmail, PDFOptions);
        }
        
        public DocusignIntegration.DocuSignAPI.DocumentPDFs RequestPDFsWithOptions(string EnvelopeID, DocusignIntegration.DocuSignAPI.PDFsOptions PDFsOptions) {
            return base.Channel.RequestPDFsWithOptions(EnvelopeID, PDFsOptions);
        }
        
        public DocusignIntegration.DocuSignAPI.EnvelopePDF RequestPDF(string EnvelopeID) {
            return base.Channel.RequestPDF(EnvelopeID);
        }
        
        public DocusignIntegration.DocuSignAPI.EnvelopePDF RequestPDFWithCert(string EnvelopeID, bool AddWaterMark) {
            return base.Channel.RequestPDFWithCert(EnvelopeID, AddWaterMark);
        }
        
        public DocusignIntegration.DocuSignAPI.DocumentPDFs RequestCertificate(string EnvelopeID) {
            return base.Channel.RequestCertificate(EnvelopeID);
        }
        
        public DocusignIntegration.DocuSignAPI.DocumentPDFs RequestCertificateWithCertLanguage(string EnvelopeID, string CertLanguage) {
            return base.Channel.RequestCertificateWithCertLanguage(EnvelopeID, CertLanguage);
        }
        
        public DocusignIntegration.DocuSignAPI.DocumentPDFs RequestDocumentPDFs(string EnvelopeID) {
            return base.Channel.RequestDocumentPDFs(EnvelopeID);
        }
        
        public DocusignIntegration.DocuSignAPI.DocumentPDFs RequestDocumentPDFsEx(string EnvelopeID) {
            return base.Channel.RequestDocumentPDFsEx(EnvelopeID);
        }
        
        public DocusignIntegration.DocuSignAPI.DocumentPDFs RequestDocumentPDFsRecipientsView(string EnvelopeID, string RecipientName, string RecipientEmail) {
            return base.Channel.RequestDocumentPDFsRecipientsView(EnvelopeID, RecipientName, RecipientEmail);
        }
        
        public DocusignIntegration.DocuSignAPI.EnvelopeStatus RequestStatusEx(string EnvelopeID) {
            return base.Channel.RequestStatusEx(EnvelopeID);
        }
        
        public DocusignIntegration.DocuSignAPI.EnvelopeStatus RequestStatus(string EnvelopeID) {
            return base.Channel.RequestStatus(EnvelopeID);
        }
        
        public DocusignIntegration.DocuSignAPI.EnvelopeStatus RequestStatusWithDocumentFields(string EnvelopeID) {
            return base.Channel.RequestStatusWithDocumentFields(EnvelopeID);
        }
        
        public DocusignIntegration.DocuSignAPI.FilteredEnvelopeStatusChanges RequestStatusCodes(DocusignIntegration.DocuSignAPI.EnvelopeStatusFilter EnvelopeStatusFilter) {
            return base.Channel.RequestStatusCodes(EnvelopeStatusFilter);
        }
        
        public DocusignIntegration.DocuSignAPI.FilteredEnvelopeStatusChanges RequestStatusChanges(DocusignIntegration.DocuSignAPI.EnvelopeStatusChangeFilter EnvelopeStatusChangeFilter) {
            return base.Channel.RequestStatusChanges(EnvelopeStatusChangeFilter);
        }
        
        public DocusignIntegration.DocuSignAPI.FilteredEnvelopeStatuses RequestStatusesEx(DocusignIntegration.DocuSignAPI.EnvelopeStatusFilter EnvelopeStatusFilter) {
            return base.Channel.RequestStatusesEx(EnvelopeStatusFilter);
        }
        
        public DocusignIntegration.DocuSignAPI.FilteredEnvelopeStatuses RequestStatuses(DocusignIntegration.DocuSignAPI.EnvelopeStatusFilter EnvelopeStatusFilter) {
            return base.Channel.RequestStatuses(EnvelopeStatusFilter);
        }
        
        public DocusignIntegration.DocuSignAPI.FilteredEnvelopeStatuses RequestStatusesWithDocumentFields(DocusignIntegration.DocuSignAPI.EnvelopeStatusFilter EnvelopeStatusFilter) {
            return base.Channel.RequestStatusesWithDocumentFields(EnvelopeStatusFilter);
        }
        
        public DocusignIntegration.DocuSignAPI.RecipientEsignList GetRecipientEsignList(string UserName, string SenderEmail, string SenderAccountId, string RecipientEmail) {
            return base.Channel.GetRecipientEsignList(UserName, SenderEmail, SenderAccountId, RecipientEmail);
        }
        
        public DocusignIntegration.DocuSignAPI.RecipientList GetRecipientList(string SenderAccountId, string RecipientEmail) {
            return base.Channel.GetRecipientList(SenderAccountId, RecipientEmail);
        }
        
        public DocusignIntegration.DocuSignAPI.BrandResults DeleteAccountBrands(string AccountId, DocusignIntegration.DocuSignAPI.BrandDeleteRequest BrandDeleteRequest) {
            return base.Channel.DeleteAccountBrands(AccountId, BrandDeleteRequest);
        }
        
        public DocusignIntegration.DocuSignAPI.BrandResults CreateAccountBrands(string AccountId, DocusignIntegration.DocuSignAPI.BrandDefinitions BrandDefinitions) {
            return base.Channel.CreateAccountBrands(AccountId, BrandDefinitions);
        }
        
        public DocusignIntegration.DocuSignAPI.BrandResults GetAccountBrands(string AccountId) {
            return base.Channel.GetAccountBrands(AccountId);
        }
        
        public DocusignIntegration.DocuSignAPI.AuthenticationStatus GetRecipientAuthenticationStatusEx(DocusignIntegration.DocuSignAPI.GetRecipientAuthenticationStatusExArg Arg) {
            return base.Channel.GetRecipientAuthenticationStatusEx(Arg);
        }
        
        public DocusignIntegration.DocuSignAPI.VoidEnvelopeStatus VoidEnvelope(string EnvelopeID, string Reason) {
            return base.Channel.VoidEnvelope(EnvelopeID, Reason);
        }
        
        public bool MoveEnvelopes(DocusignIntegration.DocuSignAPI.MoveEnvelopesArg Arg) {
            return base.Channel.MoveEnvelopes(Arg);
        }
        
        public bool DeleteEnvelopes(DocusignIntegration.DocuSignAPI.DeleteEnvelopesArg Arg) {
            return base.Channel.DeleteEnvelopes(Arg);
        }
        
        public DocusignIntegration.DocuSignAPI.CaptiveRecipientResults DeleteCaptiveRecipientsSignatures(string AccountId, DocusignIntegration.DocuSignAPI.DeleteCaptiveRecipientsSignaturesArg Arg) {
            return base.Channel.DeleteCaptiveRecipientsSignatures(AccountId, Arg);
        }
        
        public string RequestRecipientToken(string EnvelopeID, string ClientUserID, string Username, string Email, DocusignIntegration.DocuSignAPI.RequestRecipientTokenAuthenticationAssertion AuthenticationAssertion, DocusignIntegration.DocuSignAPI.RequestRecipientTokenClientURLs ClientURLs) {
            return base.Channel.RequestRecipientToken(EnvelopeID, ClientUserID, Username, Email, AuthenticationAssertion, ClientURLs);
        }
        
        public string RequestRecipientFaxToken(string EnvelopeID, string ClientUserID, string Username, string Email, DocusignIntegration.DocuSignAPI.RequestRecipientTokenAuthenticationAssertion AuthenticationAssertion, DocusignIntegration.DocuSignAPI.RequestRecipientTokenClientURLs ClientURLs) {
            return base.Channel.RequestRecipientFaxToken(EnvelopeID, ClientUserID, Username, Email, AuthenticationAssertion, ClientURLs);
        }
        
        public DocusignIntegration.DocuSignAPI.EnvelopePDF RequestRecipientFaxPDF(string EnvelopeID, string ClientUserID, string Username, string Email, DocusignIntegration.DocuSignAPI.RequestRecipientTokenAuthenticationAssertion AuthenticationAssertion) {
            return base.Channel.RequestRecipientFaxPDF(EnvelopeID, ClientUserID, Username, Email, AuthenticationAssertion);
        }
        
        public DocusignIntegration.DocuSignAPI.TransferEnvelopeStatus TransferEnvelope(string EnvelopeID, string AccountID, string UserID) {
            return base.Channel.TransferEnvelope(EnvelopeID, AccountID, UserID);
        }
        
        public DocusignIntegration.DocuSignAPI.AccountMembershipFeaturesList GetAccountMembershipFeaturesList(string AccountId) {
            return base.Channel.GetAccountMembershipFeaturesList(AccountId);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        DocusignIntegration.DocuSignAPI.GetAccountSettingsListResponse DocusignIntegration.DocuSignAPI.APIServiceSoap.GetAccountSettingsList(DocusignIntegration.DocuSignAPI.GetAccountSettingsListRequest request) {
            return base.Channel.GetAccountSettingsList(request);
        }
        
        public DocusignIntegration.DocuSignAPI.AccountSetting[] GetAccountSettingsList(string AccountId) {
            DocusignIntegration.DocuSignAPI.GetAccountSettingsListRequest inValue = new DocusignIntegration.DocuSignAPI.GetAccountSettingsListRequest();
            inValue.AccountId = AccountId;
            DocusignIntegration.DocuSignAPI.GetAccountSettingsListResponse retVal = ((DocusignIntegration.DocuSignAPI.APIServiceSoap)(this)).GetAccountSettingsList(inValue);
            return retVal.GetAccountSettingsListResult;
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        DocusignIntegration.DocuSignAPI.AcknowledgeAuthoritativeCopyExportResponse DocusignIntegration.DocuSignAPI.APIServiceSoap.AcknowledgeAuthoritativeCopyExport(DocusignIntegration.DocuSignAPI.AcknowledgeAuthoritativeCopyExportRequest request) {
            return base.Channel.AcknowledgeAuthoritativeCopyExport(request);
        }

        public DocusignIntegration.DocuSignAPI.AuthoritativeCopyExportStatus AcknowledgeAuthoritativeCopyExport(string EnvelopeId, string TransactionId, byte[] checkSumHash) {
            DocusignIntegration.DocuSignAPI.AcknowledgeAuthoritativeCopyExportRequest inValue = new DocusignIntegration.DocuSignAPI.AcknowledgeAuthoritativeCopyExportRequest();
            inValue.EnvelopeId = EnvelopeId;
            inValue.TransactionId = TransactionId;
            inValue.checkSumHash = checkSumHash;
            DocusignIntegration.DocuSignAPI.AcknowledgeAuthoritativeCopyExportResponse retVal = ((DocusignIntegration.DocuSignAPI.APIServiceSoap)(this)).AcknowledgeAuthoritativeCopyExport(inValue);
            return retVal.AcknowledgeAuthoritativeCopyExportResult;
        }

        public DocusignIntegration.DocuSignAPI.AuthoritativeCopyExportDocuments ExportAuthoritativeCopy(string EnvelopeId) {
            return base.Channel.ExportAuthoritativeCopy(EnvelopeId);
        }
        
        public System.Xml.XmlNode EnvelopeAuditEvents(string EnvelopeId) {
            return base.Channel.EnvelopeAuditEvents(EnvelopeId);
        }
        
        public string RequestEnvelopeHistoryToken(DocusignIntegration.DocuSignAPI.RequestEnvelopeHistoryTokenArg Arg) {
            return base.Channel.RequestEnvelopeHistoryToken(Arg);
        }
        
        public bool Ping() {
            return base.Channel.Ping();
        }
        
        public DocusignIntegration.DocuSignAPI.EnvelopeStatus CreateEnvelopeFromTemplates(DocusignIntegration.DocuSignAPI.TemplateReference[] TemplateReferences, DocusignIntegration.DocuSignAPI.Recipient[] Recipients, DocusignIntegration.DocuSignAPI.EnvelopeInformation EnvelopeInformation, bool ActivateEnvelope) {
            return base.Channel.CreateEnvelopeFromTemplates(TemplateReferences, Recipients, EnvelopeInformation, ActivateEnvelope);
        }
        
        public DocusignIntegration.DocuSignAPI.EnvelopeStatus CreateEnvelopeFromTemplatesAndForms(DocusignIntegration.DocuSignAPI.EnvelopeInformation EnvelopeInformation, DocusignIntegration.DocuSignAPI.CompositeTemplate[] CompositeTemplates, bool ActivateEnvelope) {
            return base.Channel.CreateEnvelopeFromTemplatesAndForms(EnvelopeInformation, CompositeTemplates, ActivateEnvelope);
        }
        
        public DocusignIntegration.DocuSignAPI.DocuSignEnvelopeInformation GetStatusInDocuSignConnectFormat(string EnvelopeID) {
            return base.Channel.GetStatusInDocuSignConnectFormat(EnvelopeID);
        }
        
        public DocusignIntegration.DocuSignAPI.PurgeDocumentStatus PurgeDocuments(string EnvelopeID) {
            return base.Channel.PurgeDocuments(EnvelopeID);
        }
        
        public DocusignIntegration.DocuSignAPI.PurgeDocumentStatus PurgeDocumentsAndMetaData(string EnvelopeID) {
            return base.Channel.PurgeDocumentsAndMetaData(EnvelopeID);
        }
        
        public DocusignIntegration.DocuSignAPI.SaveTemplateResult SaveTemplate(DocusignIntegration.DocuSignAPI.EnvelopeTemplate EnvelopeTemplate) {
            return base.Channel.SaveTemplate(EnvelopeTemplate);
        }
        
        public DocusignIntegration.DocuSignAPI.SaveTemplateResult UploadTemplate(string TemplateXML, string AccountID, bool Shared) {
            return base.Channel.UploadTemplate(TemplateXML, AccountID, Shared);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        DocusignIntegration.DocuSignAPI.RequestTemplatesResponse DocusignIntegration.DocuSignAPI.APIServiceSoap.RequestTemplates(DocusignIntegration.DocuSignAPI.RequestTemplatesRequest request) {
            return base.Channel.RequestTemplates(request);
        }
        
        public DocusignIntegration.DocuSignAPI.EnvelopeTemplateDefinition[] RequestTemplates(string AccountID, bool IncludeAdvancedTemplates) {
            DocusignIntegration.DocuSignAPI.RequestTemplatesRequest inValue = new DocusignIntegration.DocuSignAPI.RequestTemplatesRequest();
            inValue.AccountID = AccountID;
            inValue.IncludeAdvancedTemplates = IncludeAdvancedTemplates;
            DocusignIntegration.DocuSignAPI.RequestTemplatesResponse retVal = ((DocusignIntegration.DocuSignAPI.APIServiceSoap)(this)).RequestTemplates(inValue);
            return retVal.RequestTemplatesResult;
        }
        
        public DocusignIntegration.DocuSignAPI.EnvelopeTemplate RequestTemplate(string TemplateID, bool IncludeDocumentBytes) {
            return base.Channel.RequestTemplate(TemplateID, IncludeDocumentBytes);
        }
        
        public DocusignIntegration.DocuSignAPI.EnvelopeTemplate[] RequestTemplateList(string[] TemplateIDs, bool IncludeDocumentBytes) {
            return base.Channel.RequestTemplateList(TemplateIDs, IncludeDocumentBytes);
        }
        
        public DocusignIntegration.DocuSignAPI.EnvelopeTemplate RequestTemplateWithDocumentFields(string TemplateID, bool IncludeDocumentBytes) {
            return base.Channel.RequestTemplateWithDocumentFields(TemplateID, IncludeDocumentBytes);
        }
        
        public DocusignIntegration.DocuSignAPI.EnvelopeTemplate[] RequestTemplateListWithDocumentFields(string[] TemplateIDs, bool IncludeDocumentBytes) {
            return base.Channel.RequestTemplateListWithDocumentFields(TemplateIDs, IncludeDocumentBytes);
        }
        
        public string GetAuthenticationToken(string GoToEnvelopeID) {
            return base.Channel.GetAuthenticationToken(GoToEnvelopeID);
        }
        
        public DocusignIntegration.DocuSignAPI.AddressBookItem[] GetAddressBookItems(string AccountID) {
            return base.Channel.GetAddressBookItems(AccountID);
        }
        
        public DocusignIntegration.DocuSignAPI.UpdateAddressBookResult UpdateAddressBookItems(DocusignIntegration.DocuSignAPI.AddressBookItem[] AddressBookItems, bool ReturnAddressBook) {
            return base.Channel.UpdateAddressBookItems(AddressBookItems, ReturnAddressBook);
        }
        
        public DocusignIntegration.DocuSignAPI.UpdateAddressBookResult RemoveAddressBookItems(DocusignIntegration.DocuSignAPI.AddressBookRemoveItem[] AddressBookRemoveItems, bool ReturnAddressBook) {
            return base.Channel.RemoveAddressBookItems(AddressBookRemoveItems, ReturnAddressBook);
        }
        
        public DocusignIntegration.DocuSignAPI.SynchEnvelopeStatus SynchEnvelope(string TransactionID, string AccountID, bool Block) {
            return base.Channel.SynchEnvelope(TransactionID, AccountID, Block);
        }
        
        public string RequestSenderToken(string EnvelopeID, string AccountID, string ReturnURL) {
            return base.Channel.RequestSenderToken(EnvelopeID, AccountID, ReturnURL);
        }
        
        public string RequestCorrectToken(string EnvelopeID, bool SuppressNavigation, string ReturnURL) {
            return base.Channel.RequestCorrectToken(EnvelopeID, SuppressNavigation, ReturnURL);
        }
        
        public DocusignIntegration.DocuSignAPI.FolderResults GetFolderItems(DocusignIntegration.DocuSignAPI.FolderFilter FolderFilter) {
            return base.Channel.GetFolderItems(FolderFilter);
        }
        
        public DocusignIntegration.DocuSignAPI.AvailableFolders GetFolderList(DocusignIntegration.DocuSignAPI.FoldersFilter FoldersFilter) {
            return base.Channel.GetFolderList(FoldersFilter);
        }
        
        public DocusignIntegration.DocuSignAPI.Envelope RequestEnvelope(string EnvelopeID, bool IncludeDocumentBytes) {
            return base.Channel.RequestEnvelope(EnvelopeID, IncludeDocumentBytes);
        }
        
        public DocusignIntegration.DocuSignAPI.Envelope RequestEnvelopeWithDocumentFields(string EnvelopeID, bool IncludeDocumentBytes) {
            return base.Channel.RequestEnvelopeWithDocumentFields(EnvelopeID, IncludeDocumentBytes);
        }
        
        public DocusignIntegration.DocuSignAPI.ConnectFailure[] GetConnectFailures(DocusignIntegration.DocuSignAPI.ConnectFailuresFilter ConnectFailuresFilter) {
            return base.Channel.GetConnectFailures(ConnectFailuresFilter);
        }
        
        public DocusignIntegration.DocuSignAPI.PublishConnectFailuresResult[] PublishConnectFailures(DocusignIntegration.DocuSignAPI.PublishConnectFailuresFilter PublishConnectFailuresFilter) {
            return base.Channel.PublishConnectFailures(PublishConnectFailuresFilter);
        }
        
        public DocusignIntegration.DocuSignAPI.GetSharedAccessResult GetSharedAccess(string AccountId, DocusignIntegration.DocuSignAPI.SharedAccessFilter SharedAccessFilter) {
            return base.Channel.GetSharedAccess(AccountId, SharedAccessFilter);
        }
        
        public DocusignIntegration.DocuSignAPI.SetSharedAccessResult SetSharedAccess(DocusignIntegration.DocuSignAPI.SetSharedAccessRequest SetSharedAccessRequest) {
            return base.Channel.SetSharedAccess(SetSharedAccessRequest);
        }
    }
}
