using System;

namespace Obnevio.OfficePlugin.Base
{
    /// <summary>
    /// One document open in the host, and what the add-in knows of it in the repository. A
    /// document that came from or went to the repository has an EntryId above 0.
    /// </summary>
    public sealed class DocIdentity
    {
        private readonly Guid id = Guid.NewGuid();

        /// <summary>Unsaved edits in the host when last looked at.</summary>
        public bool DocumentUnsaved { get; set; }
        /// <summary>Index of the save type (extension) to save the document as.</summary>
        public int FilterIndex { get; set; }
        /// <summary>The host should close the document once the current step is done.</summary>
        public bool PendingClose { get; set; }
        /// <summary>A save the add-in itself started is in progress.</summary>
        public bool InnerSaveContext { get; set; }
        public bool HasChangesFromLastSuccessSave { get; set; }

        /// <summary>The repository's name, and the service that reaches it.</summary>
        public string Repository { get; set; }
        public string ServiceUrl { get; set; }
        public int EntryId { get; set; }
        public string EntryPath { get; set; }
        public bool IsVersioned { get; set; }
        public bool IsCheckedOut { get; set; }
        public int LinkGroupId { get; set; }
        /// <summary>The comment the next version gets.</summary>
        public string VersionComment { get; set; }

        public override bool Equals(object obj)
        {
            var other = obj as DocIdentity;
            return other != null && other.id == id;
        }

        public override int GetHashCode()
        {
            return id.GetHashCode();
        }
    }
}
