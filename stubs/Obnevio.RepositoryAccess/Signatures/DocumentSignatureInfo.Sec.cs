// Stand-in for the repository client SDK: a digital signature made, kept and removed through the SDK.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Principal;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public partial class DocumentSignatureInfo
    {
        private X509Certificate2 m_newCertificate;
        private bool m_deleted;

        /// <summary>A new signature of the document; kept by Save.</summary>
        public DocumentSignatureInfo(int entryId, ISession session) : this(new SignatureRecord { EntryId = entryId }, Entries.Of(session))
        {
        }

        /// <summary>A new signature of one version of the document; kept by Save.</summary>
        public DocumentSignatureInfo(int entryId, int version, ISession session) : this(new SignatureRecord { EntryId = entryId, Version = version }, Entries.Of(session))
        {
        }

        public int EntryId { get { return m_record.EntryId; } }
        /// <summary>The version signed; 0 for the document itself.</summary>
        public int Version { get { return m_record.Version; } }
        public DateTime Timestamp { get { return m_record.Timestamp; } }
        /// <summary>The user who made the signature.</summary>
        public SecurityIdentifier Signer { get { return m_record.SignerSid == null ? null : new SecurityIdentifier(m_record.SignerSid); } }
        public string Comments { get { return m_record.Comments; } set { m_record.Comments = value; } }
        public string ImageMimeType { get { return m_record.ImageMimeType; } set { m_record.ImageMimeType = value; } }
        /// <summary>The signed value of the document's manifest (with the manifests of the signatures countersigned).</summary>
        public byte[] Value { get { return m_record.Value; } set { m_record.Value = value; } }
        /// <summary>How the value was signed: "RSA-SHA1" or "RSA-SHA256".</summary>
        public string Method { get { return m_record.Method; } set { m_record.Method = value; } }

        /// <summary>The signatures that countersign this one.</summary>
        public IEnumerable<DocumentSignatureInfo> GetCounterSignatures()
        {
            int id = m_record.Id;
            return m_session.Store.Read(data => data.Signatures.Where(s => s.Targets.Contains(id)).ToList())
                .Select(r => new DocumentSignatureInfo(r, m_session)).ToList();
        }

        /// <summary>Marks the signature to be removed by Save; its countersignatures stay and no longer verify.</summary>
        public void Delete(bool invalidateCounterSignatures)
        {
            m_deleted = true;
        }

        /// <summary>
        /// Keeps a new or changed signature (a new one gets its id, the time and the signing user) or
        /// removes a deleted one; needs the right to read the document.
        /// </summary>
        public void Save()
        {
            SignatureRecord record = m_record;
            Session session = m_session;
            bool deleted = m_deleted;
            m_session.Store.Write(data =>
            {
                Entries.Demand(data, session, Entries.Get(data, record.EntryId), EntryRights.Rea);
                data.Signatures.RemoveAll(s => s.Id == record.Id && record.Id != 0);
                if (deleted)
                {
                    return;
                }
                if (record.Id == 0)
                {
                    record.Id = data.Signatures.Count == 0 ? 1 : data.Signatures.Max(s => s.Id) + 1;
                    record.Timestamp = DateTime.UtcNow;
                    record.SignerSid = session.UserIdentity.Value;
                }
                data.Signatures.Add(record);
            });
            m_session.Store.Audit(m_session.UserName, deleted ? "DeleteSignature" : "SignDocument", record.EntryId, record.Id.ToString());
        }

        /// <summary>
        /// Whether the stored value is the signature, by the signing certificate's key, of the
        /// manifest the signature covers: the signed version's (the document's as it is now with
        /// CompareToLatestVersion), with the countersigned signatures, which must all still be
        /// there. A signature kept without a value (made elsewhere) has nothing to check.
        /// </summary>
        private bool ValueHolds(X509Certificate2 certificate, SignatureVerificationFlags flags)
        {
            if (m_record.Value == null)
            {
                return true;
            }
            List<DocumentSignatureInfo> targets = TargetSignatures.ToList();
            if (targets.Count != m_record.Targets.Count)
            {
                return false;
            }
            var document = (DocumentInfo)Entry.GetEntryInfo(m_record.EntryId, m_session);
            DocumentSignatureInfoCollection signed = targets.Count == 0 ? null : new DocumentSignatureInfoCollection(targets);
            byte[] manifest = m_record.Version > 0 && (flags & SignatureVerificationFlags.CompareToLatestVersion) == 0
                ? document.GetVersionHistory().GetVersion(m_record.Version).GetManifest(signed)
                : document.GetManifest(signed);
            HashAlgorithmName hash = string.Equals(m_record.Method, "RSA-SHA256", StringComparison.OrdinalIgnoreCase) ? HashAlgorithmName.SHA256 : HashAlgorithmName.SHA1;
            using (RSA key = certificate.GetRSAPublicKey())
            {
                return key != null && key.VerifyData(manifest, m_record.Value, hash, RSASignaturePadding.Pkcs1);
            }
        }
    }
}
