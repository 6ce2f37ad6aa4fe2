// Stand-in for the repository client SDK: the digital signatures of a document.
using System.Collections.Generic;

namespace Obnevio.RepositoryAccess
{
    public class DocumentSignatureInfoCollection : List<DocumentSignatureInfo>
    {
        public DocumentSignatureInfoCollection()
        {
        }

        internal DocumentSignatureInfoCollection(List<DocumentSignatureInfo> signatures) : base(signatures)
        {
        }
    }
}
