using System;
using Obnevio.OfficePlugin.Connector;

namespace Obnevio.OfficePlugin.Operation.ComponentModel.Outlook
{
    [Flags]
    public enum EmailImportFlags
    {
        None = 0,
        /// <summary>Into the user's default import folder rather than the chosen one.</summary>
        DefaultFolder = 1,
        /// <summary>The same answers for every item, without asking again.</summary>
        ApplyToAll = 2,
    }

    public class PickupOutlookFolderArgs : EventArgs
    {
        public string OutlookPath { get; set; }
        public bool HasChanged { get; set; }
    }

    /// <summary>A repository document to attach (Version 0: the current one).</summary>
    public class AttachmentDocument
    {
        public int EntryId { get; set; }
        public int Version { get; set; }
        public string Name { get; set; }
        public string Extension { get; set; }
    }

    public class AttachDocumentEventArgs : EventArgs
    {
        public IOPConnector Connector { get; set; }
        public AttachmentDocument[] SelectedEntries { get; set; }
        public ExportDocFormat Format { get; set; }
        public bool Success { get; set; }
    }

    public class AttachmentHyperlinkItem
    {
        public string Name { get; set; }
        public string Address { get; set; }
    }

    /// <summary>An attachment saved to a local file, ready to import.</summary>
    public class AttachmentProperties
    {
        public AttachmentProperties()
        {
            Id = Guid.NewGuid();
        }

        public Guid Id { get; private set; }
        public bool CanBeDeleted { get; set; }
        public bool CanBeSeparated { get; set; }
        public bool EmbeddedMSG { get; set; }
        public string Extension { get; set; }
        public string Name { get; set; }
        public string StorePath { get; set; }
    }

    public class ArchiveEmailProfile
    {
        /// <summary>Most items in one archive package; 0 or less for no limit.</summary>
        public int Limit { get; set; }
    }
}
