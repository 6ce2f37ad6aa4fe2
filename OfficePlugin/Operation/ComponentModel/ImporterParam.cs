using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using Obnevio.OfficePlugin.Connector;
using Obnevio.OfficePlugin.Operation.ComponentModel.Outlook;

namespace Obnevio.OfficePlugin.Operation.ComponentModel
{
    public class ObnevioLinkType
    {
        public ObnevioLinkType(int id, string name, string counterpartName, bool isSource)
        {
            Id = id;
            Name = name;
            CounterpartName = counterpartName;
            IsSource = isSource;
        }

        public int Id { get; private set; }
        public string Name { get; private set; }
        public string CounterpartName { get; private set; }
        public bool IsSource { get; private set; }
    }

    public static class ObnevioTemplate
    {
        /// <summary>The template setting that means "the destination folder's template".</summary>
        public const string UseParentTemplate = "<Use parent template>";
    }

    public static class ObnevioCertificateDetails
    {
        /// <summary>The user's certificate with this thumbprint, or null.</summary>
        public static X509Certificate2 Load(string thumbprint)
        {
            if (string.IsNullOrEmpty(thumbprint))
                return null;
            var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            try
            {
                store.Open(OpenFlags.ReadOnly);
                var found = store.Certificates.Find(X509FindType.FindByThumbprint, thumbprint, false);
                return found.Count > 0 ? found[0] : null;
            }
            catch (Exception)
            {
                return null;
            }
            finally
            {
                store.Close();
            }
        }
    }

    public class SignatureInfo
    {
        public X509Certificate2 Certificate { get; set; }
        public byte[] ImageData { get; set; }
        public string Reason { get; set; }
    }

    public class ImportSignature
    {
        public ImportSignature()
        {
            SignatureInfo = new SignatureInfo();
        }

        public bool SignOnImport { get; set; }
        public SignatureInfo SignatureInfo { get; private set; }
    }

    /// <summary>
    /// An error of one imported item, with the errors of its parts.
    /// </summary>
    public class ImportError
    {
        public ImportError()
        {
            SubErrors = new List<ImportError>();
        }

        public Exception Exception { get; set; }
        public string ItemName { get; set; }
        public List<ImportError> SubErrors { get; private set; }
    }

    /// <summary>
    /// How items are imported, carried from one item to the next (the "apply to all" choices,
    /// cancellation and the last item's error come back in it).
    /// </summary>
    public class ImporterParam
    {
        public ImporterParam()
        {
            Signature = new ImportSignature();
            LinkTypes = new List<ObnevioLinkType>();
        }

        public EmailImportFlags ImportFlags { get; set; }
        public IOPConnector Connector { get; set; }
        public string ParentEntryPath { get; set; }
        public bool EnableIndexPages { get; set; }
        public string TypeFilter { get; set; }
        public List<ObnevioLinkType> LinkTypes { get; set; }
        public int VolumeId { get; set; }
        public bool IndexPages { get; set; }
        public bool GenerateLFPages { get; set; }
        public bool GenerateText { get; set; }
        public string Template { get; set; }
        public string EmailTemplate { get; set; }
        public bool AttachmentsMetadataApplyAll { get; set; }
        public bool MailItemLinkToMessage { get; set; }
        public ObnevioLinkType MailItemLinkType { get; set; }
        public bool FileDistributionList { get; set; }
        public ObnevioLinkType DistributionListLinkType { get; set; }
        public ImportSignature Signature { get; private set; }
        public bool UseDefaultImportSignature { get; set; }
        public bool MetadataApplyAll { get; set; }
        public bool NameConflictApplyAll { get; set; }
        public bool ShowMetadataApplyAll { get; set; }
        public bool ShowNameConflictApplyAll { get; set; }
        public ImportError Error { get; set; }
        public bool Cancelled { get; set; }
    }

    /// <summary>
    /// What an import tells its progress display.
    /// </summary>
    public interface IUpdateImportProgress
    {
        bool Cancelled { get; }
        void StartImport(int count);
        void BeforeImportDocument();
        void AfterImportDocument();
        void ReportError(ImportError error, Guid itemId);
        void CancelImport();
        void StopImport();
    }
}
