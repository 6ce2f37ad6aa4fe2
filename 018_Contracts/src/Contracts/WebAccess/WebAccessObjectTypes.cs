/*
 * Data-transfer types that carry record-management state, retention and cutoff details, signatures
 * and their validation results, login and connection details, and import, export and versioning
 * parameters between the web access layer and its callers. Most types only hold values, and many
 * are marked Serializable. Only three types have constructor logic. ConnectionOptions copies its
 * values from a WARepository when it is built. SignatureValidityClass sets non-null defaults.
 * SigInfo creates its two counter-signature lists.
 */
using System;
using System.Collections.Generic;

using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Upload;
using Obnevio.WebAccess.Common.Util;

namespace Contracts.WebAccess
{
    /// <summary>
    /// Show* flags say which record-management sections are visible and Allow* flags say which
    /// actions are offered. Dates such as CriticalEventDate and CutoffEligibilityDate are carried
    /// as strings rather than DateTime, so their formatting is fixed by whoever fills this object.
    /// </summary>
    [Serializable]
    public class RecordManagementData
    {
        public bool ShowAltRetentionSection { get; set; }
        public bool ShowSetEventDate { get; set; }
        public bool ShowRetentionTransfer { get; set; }
        public bool ShowRetentionAccession { get; set; }
        public bool ShowRetentionDestroy { get; set; }
        public bool AllowClose { get; set; }
        public bool AllowReopen { get; set; }
        public bool AllowModifyEventDates { get; set; }
        public bool AllowCutoff { get; set; }
        public bool AllowUncutoff { get; set; }
        public bool AllowExportForTransfer { get; set; }
        public bool AllowConfirmTransfer { get; set; }
        public bool AllowDestroy { get; set; }
        public bool AllowExportForAccession { get; set; }
        public bool AllowConfirmAccession { get; set; }
        public bool AllowAltRetentionSetEvent { get; set; }
        public bool AllowFreeze { get; set; }
        public bool AllowUnfreeze { get; set; }
        public string CurrentPath { get; set; }
        public string CurrentStatus { get; set; }
        public string CurrentLocation { get; set; }
        public string CriticalEventDate { get; set; }
        public string CutoffEligibilityDate { get; set; }
        public int CutoffId { get; set; }
        public bool IsEligibleByAnyEvent { get; set; }
        public string FinalDispositionEligibilityDate { get; set; }
        public string AccessionLocation { get; set; }
        public EventDateInfo AltRetentionEvent { get; set; }
        /// <summary>
        /// Not initialised here, so Events and Transfers stay null until a caller assigns them;
        /// consumers must check for null before iterating.
        /// </summary>
        public List<EventDateInfo> Events { get; set; }
        public int CurrentTransferLocationId { get; set; }
        public List<TransferLocationInfo> Transfers { get; set; }
        public bool IsClosed { get; set; }
        public bool IsCutoff { get; set; }
        public int ActiveDispositionScheduleId { get; set; }
        public bool IsVitalRecord { get; set; }
        public int RecordStatus { get; set; }
        public RecordPropertiesData RecordProperties { get; set; }
        public string RecordManagementError { get; set; }
    }

    /// <summary>
    /// Date and DateString are set separately and nothing here keeps them consistent, so a producer
    /// must fill both if consumers read either.
    /// </summary>
    [Serializable]
    public class TimelineDate
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public DateTime Date { get; set; }
        public string DateString { get; set; }
        public int Type { get; set; }
    }

    [Serializable]
    public class LifeCycleInfo
    {
        /// <summary>
        /// A plain array that stays null until assigned, so an empty timeline and a missing one can
        /// look different to callers.
        /// </summary>
        public TimelineDate[] Timeline { get; set; }
    }

    /// <summary>
    /// Date and EndDate are strings, not DateTime, so any parsing or comparison is left to the
    /// consumer.
    /// </summary>
    [Serializable]
    public class FreezeStatusInfo
    {
        public string Reason { get; set; }
        public string Date { get; set; }
        public string EndDate { get; set; }
        public string Name { get; set; }
        public int Id { get; set; }
    }

    [Serializable]
    public class CutoffInstructionInfo
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Type { get; set; }
        public string Cycle { get; set; }
        public string Interval { get; set; }
        public string Location { get; set; }
        public string LinkedDocumentAction { get; set; }
        public string DocumentRelationship { get; set; }
    }

    [Serializable]
    public class RetentionScheduleInfo
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Type { get; set; }
        public string For { get; set; }
        public string Location { get; set; }
        public string Superseded { get; set; }
        public string Event { get; set; }
        public string Metadata { get; set; }
        public string Schedule { get; set; }
    }

    [Serializable]
    public class ReviewCycleInfo
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
        public string Name { get; set; }
    }

    [Serializable]
    public class DispositionAuthorityInfo
    {
        public string Authority { get; set; }
    }

    /// <summary>
    /// Unlike most types in this file, this one and the next several are not marked Serializable,
    /// and their property names are camel-cased as they stand.
    /// </summary>
    public class EntryNotificationResult
    {
        public bool entryHasChanged { get; set; }
        public int entryId { get; set; }
        public string lastEventTime { get; set; }
        public string inDBName { get; set; }
        public int inEntryId { get; set; }
        public string inlastLoadTimeString { get; set; }
    }

    public class RepoLoginResult
    {
        /// <summary>
        /// Values are typed as Object, so callers must cast each entry to its concrete type. A
        /// missing key throws KeyNotFoundException when read with the indexer.
        /// </summary>
        public Dictionary<string, Object> curUserFeatureRights { get; set; }
        public Dictionary<string, Object> curUserPrivileges { get; set; }
        public ConnectionOptions curConnOptions { get; set; }
        public ServerFeatures serverFeatures { get; set; }
        public Dictionary<string, Object> databaseOptions { get; set; }
        public Dictionary<string, Object> webAccessOptions { get; set; }
        public bool LoggedIn { get; set; }
    }

    public class ConnectionOptions
    {
        public string User;
        public string Database;
        public bool ReadonlyAccess;
        public bool SSLEnabled;

        /// <summary>
        /// Takes a snapshot of four values at construction, so later changes to the repository's
        /// session are not reflected. Both repo and its SessionAdapter must be non-null, or a
        /// NullReferenceException is thrown.
        /// </summary>
        public ConnectionOptions(WARepository repo)
        {
            User = repo.SessionAdapter.UserName;
            Database = repo.Name;
            ReadonlyAccess = repo.SessionAdapter.IsReadOnly;
            SSLEnabled = repo.SessionAdapter.IsSecure;
        }
    }

    public class RepositoryConnectionInfo
    {
        public int ConnectedRepositoryCount;
        public bool AllowIndividualSignOut;
    }

    public class SignatureValidityClass
    {
        public SignatureValidity Status { get; set; }
        public int StatusIgnoreKeyValidity { get; set; }
        public string CounterSignaturesPreview { get; set; }
        public int CounterSignatureCount { get; set; }
        public string ValidationMessage { get; set; }

        /// <summary>
        /// A fresh instance has Undefined status, -1 for StatusIgnoreKeyValidity, zero
        /// counter-signatures and empty strings rather than null. This lets readers use the strings
        /// without null checks before any validation has filled them.
        /// </summary>
        public SignatureValidityClass()
        {
            Status = SignatureValidity.Undefined;
            StatusIgnoreKeyValidity = -1;
            CounterSignaturesPreview = "";
            CounterSignatureCount = 0;
            ValidationMessage = "";
        }
    }

    /// <summary>
    /// Extends Dictionary, so each entry maps a string key to that item's validation result.
    /// ValidationTime is an extra property alongside the entries.
    /// </summary>
    public class ValidationResult : Dictionary<string, SignatureValidityClass>
    {
        public string ValidationTime { get; set; }
    }

    public class CounterSignInfo
    {
        public string SignedByUser { get; set; }
        public string SignedDateTime { get; set; }
        public int SignedVersion { get; set; }
        public int SignatureID { get; set; }
    }

    [Serializable]
    public class SigInfo
    {
        public string SignedByUser { get; set; }
        public string SignedDateTime { get; set; }
        public string Reason { get; set; }
        public int SignedVersion { get; set; }
        /// <summary>
        /// CounterSignedBy and CounterSigns are lists of structured entries, while the two Dict
        /// properties below hold string-to-string data and are filled independently.
        /// </summary>
        public List<CounterSignInfo> CounterSignedBy { get; set; }
        public List<CounterSignInfo> CounterSigns { get; set; }
        public Dictionary<string, string> CounterSignedByDict { get; set; }
        public Dictionary<string, string> CounterSignsDict { get; set; }
        public string SigningImage { get; set; }
        public bool HasImage { get; set; }
        public string IssuedToOrganization { get; set; }
        public string SubjectInformation { get; set; }
        public string IssuedByOrganization { get; set; }
        public string IssuedOn { get; set; }
        public string ExpiresOn { get; set; }
        public string ProtocolName { get; set; }
        public int KeySize { get; set; }
        public string Fingerprint { get; set; }
        public int SignatureID { get; set; }

        /// <summary>
        /// Only the two lists are created here. CounterSignedByDict and CounterSignsDict stay null
        /// until assigned, so code reading them must check for null.
        /// </summary>
        public SigInfo()
        {
            CounterSignedBy = new List<CounterSignInfo>();
            CounterSigns = new List<CounterSignInfo>();
        }
    }

    [Serializable]
    public class SignedDocumentInfo
    {
        public int Id { get; set; }
        public string DisplayName { get; set; }
        public bool HasNoSignature { get; set; }
    }

    [Serializable]
    public class FindSignedDocumentsProgress
    {
        /// <summary>
        /// Each snapshot pairs the documents found so far with a percentage. Nothing here limits
        /// progressPercent to the range 0 to 100.
        /// </summary>
        public List<SignedDocumentInfo> documentList { get; set; }
        public int progressPercent { get; set; }
    }

    [Serializable]
    public class ExportInfo
    {
        public string effSharingKey { get; set; }
        public string sessionId { get; set; }
    }

    [Serializable]
    public class SupportInfo
    {
        public string SerialNumber { get; set; }
        public string Version { get; set; }
        public string ClientApplication { get; set; }
    }

    /// <summary>
    /// ImportToken appears both here and in ExternalImportCompletionInfo, so the same token value
    /// can link the start of an import to its completion.
    /// </summary>
    [Serializable]
    public class ExternalImportInitInfo
    {
        public string ImportToken;
        public string SharingKey;
    }

    [Serializable]
    public class ExternalImportCompletionInfo
    {
        public string ImportToken;
        public int FolderId;
        /// <summary>
        /// Files is an array that stays null unless assigned.
        /// </summary>
        public UploadedFileInfo[] Files;
    }

    /// <summary>
    /// Unlike SigInfo, which keeps the signing time as a string, this type carries SignatureDate as
    /// a DateTime together with certificate details.
    /// </summary>
    [Serializable]
    public class VersionSignature
    {
        public string Signer { get; set; }
        public DateTime SignatureDate { get; set; }
        public string ImgDataUri { get; set; }
        public string Reason { get; set; }
        public int SignatureId { get; set; }
        public WACertificateInfo CertDetails { get; set; }
    }

    [Serializable]
    public class CertificateDetails
    {
        public string Issuer { get; set; }
        public string Expiration { get; set; }
        public string Thumbprint { get; set; }
    }

    [Serializable]
    public class VersioningCheckInOutParameters
    {
        /// <summary>
        /// EntryIds and Labels are arrays that may be null or empty. Nothing here ties a label to a
        /// particular entry id.
        /// </summary>
        public int[] EntryIds { get; set; }
        public string Repository { get; set; }
        public string Comment { get; set; }
        public string[] Labels { get; set; }
    }
}
