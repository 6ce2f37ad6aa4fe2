// Stand-in for the repository client SDK: the digital signatures of a document.
using System.Collections;
using System.Collections.Generic;

namespace Obnevio.RepositoryAccess
{
    public class DocumentSignatureInfoCollection : IEnumerable<DocumentSignatureInfo>
    {
        private readonly List<DocumentSignatureInfo> m_signatures;

        internal DocumentSignatureInfoCollection(List<DocumentSignatureInfo> signatures)
        {
            m_signatures = signatures;
        }

        public int Count { get { return m_signatures.Count; } }

        public DocumentSignatureInfo this[int index] { get { return m_signatures[index]; } }

        public IEnumerator<DocumentSignatureInfo> GetEnumerator() { return m_signatures.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
