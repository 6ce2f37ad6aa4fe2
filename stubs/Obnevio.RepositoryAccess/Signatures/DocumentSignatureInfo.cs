// Stand-in for the repository client SDK: a digital signature on a document.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public partial class DocumentSignatureInfo
    {
        private readonly Session m_session;
        private readonly SignatureRecord m_record;
        private X509Certificate2 m_newCertificate;
        private DocumentSignatureInfo[] m_newTargets;

        internal DocumentSignatureInfo(SignatureRecord record, Session session)
        {
            m_record = record;
            m_session = session;
        }

        public int Id { get { return m_record.Id; } }
        public ISession Session { get { return m_session; } }
        public string SigningCertificateThumbprint { get { return m_record.Thumbprint; } }
        public byte[] Image { get { return m_record.Image; } set { m_record.Image = value; } }

        /// <summary>The signing certificate when the repository's certificate store has it, else null.</summary>
        public X509Certificate2 Certificate
        {
            set
            {
                m_newCertificate = value;
                m_record.Thumbprint = value == null ? null : value.Thumbprint;
            }
            get
            {
                if (m_newCertificate != null)
                    return m_newCertificate;
                string thumbprint = m_record.Thumbprint;
                CertificateRecord c = m_session.Store.Read(data => data.Certificates.FirstOrDefault(x => string.Equals(x.Thumbprint, thumbprint, StringComparison.OrdinalIgnoreCase)));
                return c == null ? null : new X509Certificate2(c.RawData);
            }
        }

        /// <summary>The signatures this one countersigns.</summary>
        public IEnumerable<DocumentSignatureInfo> TargetSignatures
        {
            set
            {
                m_newTargets = value == null ? new DocumentSignatureInfo[0] : value.ToArray();
                m_record.Targets = m_newTargets.Select(t => t.Id).ToList();
            }
            get
            {
                List<int> targets = m_record.Targets;
                return m_session.Store.Read(data => data.Signatures.Where(s => targets.Contains(s.Id)).ToList())
                    .Select(r => new DocumentSignatureInfo(r, m_session)).ToList();
            }
        }
    }
}
