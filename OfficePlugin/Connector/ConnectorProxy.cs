using System.Collections.Generic;
using Obnevio.Metadata.ComponentModel;
using Obnevio.OfficePlugin.Base.Connector;
using Obnevio.OfficePlugin.Common;
using Obnevio.OfficePlugin.Connector.LFSOWrapper;

namespace Obnevio.OfficePlugin.Connector
{
    /// <summary>
    /// Hands every call on to the connector it wraps, one call at a time, so that a connector can
    /// be shared between the import thread and the UI thread; disposing it disposes the inner one.
    /// </summary>
    public sealed class ConnectorProxy : IOPConnector
    {
        private readonly IOPConnector inner;
        private readonly object gate = new object();

        public ConnectorProxy(IOPConnector inner)
        {
            this.inner = inner;
        }

        public string Name { get { return inner.Name; } }
        public RepositoryAdapter RepositoryAdapter { get { return inner.RepositoryAdapter; } }
        public bool IsReadOnly() { lock (gate) return inner.IsReadOnly(); }
        public bool HasFeatureRight(CommonFeatureRights right) { lock (gate) return inner.HasFeatureRight(right); }
        public bool HasServerFeature(CommonServerFeature feature) { lock (gate) return inner.HasServerFeature(feature); }
        public bool IsAudited(CommonAuditClasses auditClass) { lock (gate) return inner.IsAudited(auditClass); }
        public ICollection<CommonAuditReason> GetAuditReasons() { lock (gate) return inner.GetAuditReasons(); }
        public OPConnectorOptions GetOptions() { lock (gate) return inner.GetOptions(); }
        public CommonEntry GetEntry(int id) { lock (gate) return inner.GetEntry(id); }
        public CommonEntry GetEntry(string path) { lock (gate) return inner.GetEntry(path); }
        public CommonMetadataValue GetEntryMetadata(int id) { lock (gate) return inner.GetEntryMetadata(id); }
        public CommonEntry CreateDocument(string parentPath, string name, string extension, string mimeType, int volumeId, int linkGroupId) { lock (gate) return inner.CreateDocument(parentPath, name, extension, mimeType, volumeId, linkGroupId); }
        public void ImportDocument(int entryId, string localPath, string extension) { lock (gate) inner.ImportDocument(entryId, localPath, extension); }
        public void CheckOut(int entryId) { lock (gate) inner.CheckOut(entryId); }
        public void CheckIn(int entryId, string comment) { lock (gate) inner.CheckIn(entryId, comment); }
        public void UndoCheckOut(int entryId) { lock (gate) inner.UndoCheckOut(entryId); }
        public void PutUnderVersionControl(int entryId, string comment) { lock (gate) inner.PutUnderVersionControl(entryId, comment); }
        public void SetVersionComment(int entryId, string comment) { lock (gate) inner.SetVersionComment(entryId, comment); }
        public string ExportEdoc(int entryId, ExportDocFormat format, CommonAuditReason reason, string localPath) { lock (gate) return inner.ExportEdoc(entryId, format, reason, localPath); }
        public void ExportDocumentVersion(int entryId, int version, CommonAuditReason reason, string localPath) { lock (gate) inner.ExportDocumentVersion(entryId, version, reason, localPath); }
        public void Dispose() { lock (gate) inner.Dispose(); }
    }
}
