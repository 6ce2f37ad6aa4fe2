// Stand-in for the repository client SDK: the version members the Office add-in service calls.
using System;
using System.Linq;
using System.Security.Principal;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public partial class DocumentVersion
    {
        public void AddLabel(string label)
        {
            AddLabel(label, LabelConflictStrategy.AllowDuplicates);
        }

        public void RemoveLabel(string label)
        {
            if (m_labels == null)
                m_labels = Labels.ToList();
            m_labels.Remove(label);
        }

        /// <summary>The store removes a deleted version's record at once: a listed version is never expunged.</summary>
        public bool IsExpunged { get { return false; } }

        public DateTime CreateDate { get { return CreationTime; } }

        /// <summary>The store keeps no change report with a version.</summary>
        public DocumentDifferenceReport ChangeReport { get { return null; } }

        public SecurityIdentifier CreatorSid
        {
            get { return string.IsNullOrEmpty(m_version.CreatorSid) ? null : new SecurityIdentifier(m_version.CreatorSid); }
        }

        /// <summary>The store keeps signatures with the document, not with its versions.</summary>
        public DocumentSignatureInfoCollection GetSignatures()
        {
            throw new NotSupportedException("Signatures of a version are not kept by the repository store stand-in.");
        }

        /// <summary>Removes the kept version.</summary>
        public void Delete(string comment)
        {
            int id = m_document.Id, number = m_version.Version;
            m_document.Session.Store.Write(data =>
            {
                EntryRecord e = Entries.Get(data, id);
                Entries.Demand(data, m_document.Session, e, EntryRights.MCn);
                e.Versions.RemoveAll(v => v.Version == number);
            });
        }
    }
}
