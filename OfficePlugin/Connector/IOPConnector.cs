using System;
using System.Collections.Generic;
using Obnevio.Metadata.ComponentModel;
using Obnevio.OfficePlugin.Base.Connector;
using Obnevio.OfficePlugin.Common;
using Obnevio.OfficePlugin.Connector.LFSOWrapper;

namespace Obnevio.OfficePlugin.Connector
{
    /// <summary>
    /// A signed-in connection to one repository.
    /// </summary>
    public interface IOPConnector : IDisposable
    {
        string Name { get; }
        RepositoryAdapter RepositoryAdapter { get; }
        bool IsReadOnly();
        bool HasFeatureRight(CommonFeatureRights right);
        bool HasServerFeature(CommonServerFeature feature);
        bool IsAudited(CommonAuditClasses auditClass);
        ICollection<CommonAuditReason> GetAuditReasons();
        OPConnectorOptions GetOptions();
        CommonEntry GetEntry(int id);
        CommonEntry GetEntry(string path);
        CommonMetadataValue GetEntryMetadata(int id);

        /// <summary>Creates an empty document (auto-renamed on a name clash) in the folder at parentPath.</summary>
        CommonEntry CreateDocument(string parentPath, string name, string extension, string mimeType, int volumeId, int linkGroupId);

        /// <summary>Makes the local file the electronic file of the document.</summary>
        void ImportDocument(int entryId, string localPath, string extension);

        void CheckOut(int entryId);
        void CheckIn(int entryId, string comment);
        void UndoCheckOut(int entryId);
        void PutUnderVersionControl(int entryId, string comment);
        void SetVersionComment(int entryId, string comment);

        /// <summary>Writes the document's electronic file to localPath; returns its extension (without '.').</summary>
        string ExportEdoc(int entryId, ExportDocFormat format, CommonAuditReason reason, string localPath);

        void ExportDocumentVersion(int entryId, int version, CommonAuditReason reason, string localPath);
    }
}
