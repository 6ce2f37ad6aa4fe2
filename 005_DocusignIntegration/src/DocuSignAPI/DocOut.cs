using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.XPath;

namespace DocusignIntegration.DocuSignAPI
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.docusign.net/API/3.0", ConfigurationName="DocuSignAPI.APIServiceSoap")]
    public interface APIServiceSoap {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.docusign.net/API/3.0/CreateEnvelope", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        EnvelopeStatus CreateEnvelope(Envelope Envelope);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.docusign.net/API/3.0/CreateAndSendEnvelope", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        EnvelopeStatus CreateAndSendEnvelope(Envelope Envelope);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.docusign.net/API/3.0/SendEnvelope", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        EnvelopeStatus SendEnvelope(string EnvelopeId, string AccountId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.docusign.net/API/3.0/CorrectAndResendEnvelope", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        CorrectionStatus CorrectAndResendEnvelope(Correction Correction);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.docusign.net/API/3.0/RequestPDFNoWaterMark", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        EnvelopePDF RequestPDFNoWaterMark(string EnvelopeID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.docusign.net/API/3.0/RequestPDFWithOptions", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        EnvelopePDF RequestPDFWithOptions(string EnvelopeID, PDFOptions PDFOptions);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.docusign.net/API/3.0/RequestPDFRecipientsView", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        EnvelopePDF RequestPDFRecipientsView(string EnvelopeID, string RecipientName, string RecipientEmail, PDFOptions PDFOptions);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.docusign.net/API/3.0/RequestPDFsWithOptions", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        DocumentPDFs RequestPDFsWithOptions(string EnvelopeID, PDFsOptions PDFsOptions);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.docusign.net/API/3.0/RequestPDF", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        EnvelopePDF RequestPDF(string EnvelopeID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.docusign.net/API/3.0/RequestPDFWithCert", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        EnvelopePDF RequestPDFWithCert(string EnvelopeID, bool AddWaterMark);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.docusign.net/API/3.0/RequestCertificate", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        DocumentPDFs RequestCertificate(string EnvelopeID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.docusign.net/API/3.0/RequestCertificateWithCertLanguage", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        DocumentPDFs RequestCertificateWithCertLanguage(string EnvelopeID, string CertLanguage);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.docusign.net/API/3.0/RequestDocumentPDFs", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        DocumentPDFs RequestDocumentPDFs(string EnvelopeID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.docusign.net/API/3.0/RequestDocumentPDFsEx", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        DocumentPDFs RequestDocumentPDFsEx(string EnvelopeID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.docusign.net/API/3.0/RequestDocumentPDFsRecipientsView", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        DocumentPDFs RequestDocumentPDFsRecipientsView(string EnvelopeID, string RecipientName, string RecipientEmail);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.docusign.net/API/3.0/RequestStatusEx", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        EnvelopeStatus RequestStatusEx(string EnvelopeID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.docusign.net/API/3.0/RequestStatus", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        EnvelopeStatus RequestStatus(string EnvelopeID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.docusign.net/API/3.0/RequestStatusWithDocumentFields", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        EnvelopeStatus RequestStatusWithDocumentFields(string EnvelopeID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.docusign.net/API/3.0/RequestStatusCodes", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        FilteredEnvelopeStatusChanges RequestStatusCodes(EnvelopeStatusFilter EnvelopeStatusFilter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.docusign.net/API/3.0/RequestStatusChanges", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        FilteredEnvelopeStatusChanges RequestStatusChanges(EnvelopeStatusChangeFilter EnvelopeStatusChangeFilter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.docusign.net/API/3.0/RequestStatusesEx", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        FilteredEnvelopeStatuses RequestStatusesEx(EnvelopeStatusFilter EnvelopeStatusFilter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.docusign.net/API/3.0/RequestStatuses", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        FilteredEnvelopeStatuses RequestStatuses(EnvelopeStatusFilter EnvelopeStatusFilter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.docusign.net/API/3.0/RequestStatusesWithDocumentFields", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        FilteredEnvelopeStatuses RequestStatusesWithDocumentFields(EnvelopeStatusFilter EnvelopeStatusFilter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.docusign.net/API/3.0/GetRecipientEsignList", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        RecipientEsignList GetRecipientEsignList(string UserName, string SenderEmail, string SenderAccountId, string RecipientEmail);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.docusign.net/API/3.0/GetRecipientList", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        RecipientList GetRecipientList(string SenderAccountId, string RecipientEmail);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.docusign.net/API/3.0/DeleteAccountBrands", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        BrandResults DeleteAccountBrands(string AccountId, BrandDeleteRequest BrandDeleteRequest);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.docusign.net/API/3.0/CreateAccountBrands", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        BrandResults CreateAccountBrands(string AccountId, BrandDefinitions BrandDefinitions);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.docusign.net/API/3.0/GetAccountBrands", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        BrandResults GetAccountBrands(string AccountId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.docusign.net/API/3.0/GetRecipientAuthenticationStatusEx", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        AuthenticationStatus GetRecipientAuthenticationStatusEx(GetRecipientAuthenticationStatusExArg Arg);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.docusign.net/API/3.0/VoidEnvelope", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        VoidEnvelopeStatus VoidEnvelope(string EnvelopeID, string Reason);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.docusign.net/API/3.0/MoveEnvelopes", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        bool MoveEnvelopes(MoveEnvelopesArg Arg);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.docusign.net/API/3.0/DeleteEnvelopes", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        bool DeleteEnvelopes(DeleteEnvelopesArg Arg);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.docusign.net/API/3.0/DeleteCaptiveRecipientsSignatures", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        CaptiveRecipientResults DeleteCaptiveRecipientsSignatures(string AccountId, DeleteCaptiveRecipientsSignaturesArg Arg);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.docusign.net/API/3.0/RequestRecipientToken", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string RequestRecipientToken(string EnvelopeID, string ClientUserID, string Username, string Email, RequestRecipientTokenAuthenticationAssertion AuthenticationAssertion, RequestRecipientTokenClientURLs ClientURLs);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.docusign.net/API/3.0/RequestRecipientFaxToken", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string RequestRecipientFaxToken(string EnvelopeID, string ClientUserID, string Username, string Email, RequestRecipientTokenAuthenticationAssertion AuthenticationAssertion, RequestRecipientTokenClientURLs ClientURLs);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.docusign.net/API/3.0/RequestRecipientFaxPDF", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        EnvelopePDF RequestRecipientFaxPDF(string EnvelopeID, string ClientUserID, string Username, string Email, RequestRecipientTokenAuthenticationAssertion AuthenticationAssertion);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.docusign.net/API/3.0/TransferEnvelope", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        TransferEnvelopeStatus TransferEnvelope(string EnvelopeID, string AccountID, string UserID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.docusign.net/API/3.0/GetAccountMembershipFeaturesList", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        AccountMembershipFeaturesList GetAccountMembershipFeaturesList(string AccountId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.docusign.net/API/3.0/GetAccountSettingsList", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetAccountSettingsListResponse GetAccountSettingsList(GetAccountSettingsListRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.docusign.net/API/3.0/AcknowledgeAuthoritativeCopyExport", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        AcknowledgeAuthoritativeCopyExportResponse AcknowledgeAuthoritativeCopyExport(AcknowledgeAuthoritativeCopyExportRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.docusign.net/API/3.0/ExportAuthoritativeCopy", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        AuthoritativeCopyExportDocuments ExportAuthoritativeCopy(string EnvelopeId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.docusign.net/API/3.0/EnvelopeAuditEvents", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Xml.XmlNode EnvelopeAuditEvents(string EnvelopeId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.docusign.net/API/3.0/RequestEnvelopeHistoryToken", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string RequestEnvelopeHistoryToken(RequestEnvelopeHistoryTokenArg Arg);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.docusign.net/API/3.0/Ping", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        bool Ping();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.docusign.net/API/3.0/CreateEnvelopeFromTemplates", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        EnvelopeStatus CreateEnvelopeFromTemplates(TemplateReference[] TemplateReferences, Recipient[] Recipients, EnvelopeInformation EnvelopeInformation, bool ActivateEnvelope);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.docusign.net/API/3.0/CreateEnvelopeFromTemplatesAndForms", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        EnvelopeStatus CreateEnvelopeFromTemplatesAndForms(EnvelopeInformation EnvelopeInformation, CompositeTemplate[] CompositeTemplates, bool ActivateEnvelope);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.docusign.net/API/3.0/GetStatusInDocuSignConnectFormat", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        DocuSignEnvelopeInformation GetStatusInDocuSignConnectFormat(string EnvelopeID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.docusign.net/API/3.0/PurgeDocuments", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        PurgeDocumentStatus PurgeDocuments(string EnvelopeID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.docusign.net/API/3.0/PurgeDocumentsAndMetaData", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        PurgeDocumentStatus PurgeDocumentsAndMetaData(string EnvelopeID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.docusign.net/API/3.0/SaveTemplate", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        SaveTemplateResult SaveTemplate(EnvelopeTemplate EnvelopeTemplate);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.docusign.net/API/3.0/UploadTemplate", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        SaveTemplateResult UploadTemplate(string TemplateXML, string AccountID, bool Shared);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.docusign.net/API/3.0/RequestTemplates", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        RequestTemplatesResponse RequestTemplates(RequestTemplatesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.docusign.net/API/3.0/RequestTemplate", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        EnvelopeTemplate RequestTemplate(string TemplateID, bool IncludeDocumentBytes);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.docusign.net/API/3.0/RequestTemplateList", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        EnvelopeTemplate[] RequestTemplateList(string[] TemplateIDs, bool IncludeDocumentBytes);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.docusign.net/API/3.0/RequestTemplateWithDocumentFields", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        EnvelopeTemplate RequestTemplateWithDocumentFields(string TemplateID, bool IncludeDocumentBytes);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.docusign.net/API/3.0/RequestTemplateListWithDocumentFields", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        EnvelopeTemplate[] RequestTemplateListWithDocumentFields(string[] TemplateIDs, bool IncludeDocumentBytes);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.docusign.net/API/3.0/GetAuthenticationToken", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string GetAuthenticationToken(string GoToEnvelopeID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.docusign.net/API/3.0/GetAddressBookItems", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        AddressBookItem[] GetAddressBookItems(string AccountID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.docusign.net/API/3.0/UpdateAddressBookItems", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        UpdateAddressBookResult UpdateAddressBookItems(AddressBookItem[] AddressBookItems, bool ReturnAddressBook);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.docusign.net/API/3.0/RemoveAddressBookItems", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        UpdateAddressBookResult RemoveAddressBookItems(AddressBookRemoveItem[] AddressBookRemoveItems, bool ReturnAddressBook);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.docusign.net/API/3.0/SynchEnvelope", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        SynchEnvelopeStatus SynchEnvelope(string TransactionID, string AccountID, bool Block);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.docusign.net/API/3.0/RequestSenderToken", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string RequestSenderToken(string EnvelopeID, string AccountID, string ReturnURL);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.docusign.net/API/3.0/RequestCorrectToken", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string RequestCorrectToken(string EnvelopeID, bool SuppressNavigation, string ReturnURL);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.docusign.net/API/3.0/GetFolderItems", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        FolderResults GetFolderItems(FolderFilter FolderFilter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.docusign.net/API/3.0/GetFolderList", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        AvailableFolders GetFolderList(FoldersFilter FoldersFilter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.docusign.net/API/3.0/RequestEnvelope", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Envelope RequestEnvelope(string EnvelopeID, bool IncludeDocumentBytes);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.docusign.net/API/3.0/RequestEnvelopeWithDocumentFields", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Envelope RequestEnvelopeWithDocumentFields(string EnvelopeID, bool IncludeDocumentBytes);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.docusign.net/API/3.0/GetConnectFailures", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        ConnectFailure[] GetConnectFailures(ConnectFailuresFilter ConnectFailuresFilter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.docusign.net/API/3.0/PublishConnectFailures", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        PublishConnectFailuresResult[] PublishConnectFailures(PublishConnectFailuresFilter PublishConnectFailuresFilter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.docusign.net/API/3.0/GetSharedAccess", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetSharedAccessResult GetSharedAccess(string AccountId, SharedAccessFilter SharedAccessFilter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.docusign.net/API/3.0/SetSharedAccess", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        SetSharedAccessResult SetSharedAccess(SetSharedAccessRequest SetSharedAccessRequest);
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.docusign.net/API/3.0")]
    public enum ConnectPublishStatus {
        
        /// <remarks/>
        Queued,
        
        /// <remarks/>
        Success,
        
        /// <remarks/>
        Fail,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.docusign.net/API/3.0")]
    public enum CustomFieldType {
        
        /// <remarks/>
        Text,
        
        /// <remarks/>
        List,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.docusign.net/API/3.0")]
    public enum CustomTabType {
        
        /// <remarks/>
        Text,
        
        /// <remarks/>
        Checkbox,
        
        /// <remarks/>
        Radio,
        
        /// <remarks/>
        List,
        
        /// <remarks/>
        Date,
        
        /// <remarks/>
        Number,
        
        /// <remarks/>
        SSN,
        
        /// <remarks/>
        ZIP5,
        
        /// <remarks/>
        ZIP5DASH4,
        
        /// <remarks/>
        Email,
        
        /// <remarks/>
        Note,
        
        /// <remarks/>
        Formula,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.docusign.net/API/3.0")]
    public enum DeliveryMethod {
        
        /// <remarks/>
        Email,
        
        /// <remarks/>
        Fax,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.docusign.net/API/3.0")]
    public enum DisplayLevelCode {
        
        /// <remarks/>
        ReadOnly,
        
        /// <remarks/>
        Editable,
        
        /// <remarks/>
        DoNotDisplay,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.docusign.net/API/3.0")]
    public enum DocumentType {
        
        /// <remarks/>
        SUMMARY,
        
        /// <remarks/>
        CONTENT,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.docusign.net/API/3.0")]
    public enum EnvelopeACStatusCode {
        
        /// <remarks/>
        Unknown,
        
        /// <remarks/>
        Original,
        
        /// <remarks/>
        Transferred,
        
        /// <remarks/>
        AuthoritativeCopy,
        
        /// <remarks/>
        AuthoritativeCopyExportPending,
        
        /// <remarks/>
        AuthoritativeCopyExported,
        
        /// <remarks/>
        DepositPending,
        
        /// <remarks/>
        Deposited,
        
        /// <remarks/>
        DepositedEO,
        
        /// <remarks/>
        DepositFailed,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.docusign.net/API/3.0")]
    public enum EnvelopeEventStatusCode {
        
        /// <remarks/>
        Sent,
        
        /// <remarks/>
        Delivered,
        
        /// <remarks/>
        Completed,
        
        /// <remarks/>
        Declined,
        
        /// <remarks/>
        Voided,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.docusign.net/API/3.0")]
    public enum EnvelopeStatusCode {
        
        /// <remarks/>
        Any,
        
        /// <remarks/>
        Voided,
        
        /// <remarks/>
        Created,
        
        /// <remarks/>
        Deleted,
        
        /// <remarks/>
        Sent,
        
        /// <remarks/>
        Delivered,
        
        /// <remarks/>
        Signed,
        
        /// <remarks/>
        Completed,
        
        /// <remarks/>
        Declined,
        
        /// <remarks/>
        TimedOut,
        
        /// <remarks/>
        Template,
        
        /// <remarks/>
        Processing,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.docusign.net/API/3.0")]
    public enum EventStatusCode {
        
        /// <remarks/>
        Passed,
        
        /// <remarks/>
        Failed,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.docusign.net/API/3.0")]
    public enum FolderType {
        
        /// <remarks/>
        RecycleBin = 0,
        
        /// <remarks/>
        Draft = 1,
        
        /// <remarks/>
        Inbox = 2,
        
        /// <remarks/>
        SentItems = 3,
        
        /// <remarks/>
        Normal = 4,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.docusign.net/API/3.0")]
    public enum Font {
        
        /// <remarks/>
        Arial,
        
        /// <remarks/>
        ArialNarrow,
        
        /// <remarks/>
        Calibri,
        
        /// <remarks/>
        CourierNew,
        
        /// <remarks/>
        Garamond,
        
        /// <remarks/>
        Georgia,
        
        /// <remarks/>
        Helvetica,
        
        /// <remarks/>
        LucidaConsole,
        
        /// <remarks/>
        Tahoma,
        
        /// <remarks/>
        TimesNewRoman,
        
        /// <remarks/>
        Trebuchet,
        
        /// <remarks/>
        Verdana,
        
        /// <remarks/>
        MSGothic,
        
        /// <remarks/>
        MSMincho,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.docusign.net/API/3.0")]
    public enum FontColor {
        
        /// <remarks/>
        Black,
        
        /// <remarks/>
        BrightBlue,
        
        /// <remarks/>
        BrightRed,
        
        /// <remarks/>
        DarkRed,
        
        /// <remarks/>
        DarkGreen,
        
        /// <remarks/>
        Gold,
        
        /// <remarks/>
        Green,
        
        /// <remarks/>
        NavyBlue,
        
        /// <remarks/>
        Purple,
        
        /// <remarks/>
        White,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.docusign.net/API/3.0")]
    public enum FontSize {
        
        /// <remarks/>
        Size7,
        
        /// <remarks/>
        Size8,
        
        /// <remarks/>
        Size9,
        
        /// <remarks/>
        Size10,
        
        /// <remarks/>
        Size11,
        
        /// <remarks/>
        Size12,
        
        /// <remarks/>
        Size14,
        
        /// <remarks/>
        Size16,
        
        /// <remarks/>
        Size18,
        
        /// <remarks/>
        Size20,
        
        /// <remarks/>
        Size22,
        
        /// <remarks/>
        Size24,
        
        /// <remarks/>
        Size26,
        
        /// <remarks/>
        Size28,
        
        /// <remarks/>
        Size36,
        
        /// <remarks/>
        Size48,
        
        /// <remarks/>
        Size72,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.docusign.net/API/3.0")]
    public enum FontStyleCode {
        
        /// <remarks/>
        RageItalic,
        
        /// <remarks/>
        Mistral,
        
        /// <remarks/>
        BradleyHandITC,
        
        /// <remarks/>
        KaufmannBT,
        
        /// <remarks/>
        Freehand575,
        
        /// <remarks/>
        LuciaBT,
        
        /// <remarks/>
        DocuSign1,
        
        /// <remarks/>
        DocuSign2,
        
        /// <remarks/>
        DocuSign3,
        
        /// <remarks/>
        DocuSign4,
        
        /// <remarks/>
        DocuSign5,
        
        /// <remarks/>
        DocuSign6,
        
        /// <remarks/>
        DocuSign7,
        
        /// <remarks/>
        DocuSign8,
        
        /// <remarks/>
        TAYubiHyojyunKaisyo,
        
        /// <remarks/>
        TASourinFude02,
        
        /// <remarks/>
        TAAkiko,
        
        /// <remarks/>
        TAAsako,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.docusign.net/API/3.0")]
    public enum PhoneNumberDesignation {
        
        /// <remarks/>
        Home,
        
        /// <remarks/>
        Mobile,
        
        /// <remarks/>
        Work,
        
        /// <remarks/>
        Other,
        
        /// <remarks/>
        Fax,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.docusign.net/API/3.0")]
    public enum RecipientEventStatusCode {
        
        /// <remarks/>
        Sent,
        
        /// <remarks/>
        Delivered,
        
        /// <remarks/>
        Completed,
        
        /// <remarks/>
        Declined,
        
        /// <remarks/>
        AutoResponded,
        
        /// <remarks/>
        AuthenticationFailed,
    }
}
