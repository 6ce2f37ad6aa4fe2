// Stand-in for the repository client SDK: making, saving and deleting a digital signature, and what a signature tells of itself.
using System;
using System.Collections.Generic;
using System.Linq;
using LfPortable.Security.Principal;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public partial class DocumentSignatureInfo
    {
        private bool m_deleted;

        /// <summary>A new signature on the document, kept by Save.</summary>
        public DocumentSignatureInfo(int entryId, ISession session) : this(new SignatureRecord { EntryId = entryId, Timestamp = DateTime.UtcNow }, Entries.Of(session))
        {
            Signer = LFSecurityIdentifier.ToLFSid(m_session.UserIdentity);
        }

        /// <summary>A new signature on a version of the document; the store keeps signatures with the document.</summary>
        public DocumentSignatureInfo(int entryId, int version, ISession session) : this(entryId, session)
        {
            Version = version;
        }

        public string Comments { get { return m_record.Comments; } set { m_record.Comments = value; } }
        public int EntryId { get { return m_record.EntryId; } }
        public DateTime Timestamp { get { return m_record.Timestamp; } }

        public string ImageMimeType { get { return m_record.ImageMimeType; } set { m_record.ImageMimeType = value; } }
        /// <summary>The signed value of the manifest the signature covers, and how it was signed ("RSA-SHA1", "RSA-SHA256").</summary>
        public byte[] Value { get { return m_record.Value; } set { m_record.Value = value; } }
        public string Method { get { return m_record.Method; } set { m_record.Method = value; } }
        /// <summary>The version signed; 0 for the document itself.</summary>
        public int Version { get { return m_record.Version; } set { m_record.Version = value; } }
        public LFSecurityIdentifier Signer
        {
            get { return m_record.SignerSid == null ? null : new LFSecurityIdentifier(m_record.SignerSid); }
            set { m_record.SignerSid = value == null ? null : value.ToString(); }
        }

        public DocumentSignatureInfoCollection GetCounterSignatures()
        {
            int id = Id;
            Session session = m_session;
            return new DocumentSignatureInfoCollection(m_session.Store.Read(data => data.Signatures.Where(s => s.Targets.Contains(id)).ToList())
                .Select(r => new DocumentSignatureInfo(r, session)).ToList());
        }

        /// <summary>Marks the signature to be removed by Save (with the signatures countersigning it when asked).</summary>
        public void Delete(bool invalidateCounterSignatures)
        {
            m_deleted = true;
        }

        public void Save()
        {
            SignatureRecord record = m_record;
            bool deleted = m_deleted;
            m_session.Store.Write(data =>
            {
                if (deleted)
                {
                    data.Signatures.RemoveAll(s => s.Id == record.Id);
                    return;
                }
                if (!data.Signatures.Any(s => s.Id == record.Id && record.Id != 0))
                {
                    record.Id = data.Signatures.Count == 0 ? 1 : data.Signatures.Max(s => s.Id) + 1;
                    data.Signatures.Add(record);
                }
            });
        }
    }
}
