// Stand-in for the repository client SDK: the edit state and the digital signatures of a document.
using System.Globalization;
using System.Linq;

namespace Obnevio.RepositoryAccess
{
    public partial class DocumentInfo
    {
        /// <summary>Changes whenever the document is changed or a version is kept.</summary>
        public string ETag
        {
            get { return Record.Modified.Ticks.ToString("x", CultureInfo.InvariantCulture) + "-" + Record.Versions.Count.ToString(CultureInfo.InvariantCulture); }
        }

        /// <summary>The digital signatures on the document, countersignatures included.</summary>
        public DocumentSignatureInfoCollection GetSignatures()
        {
            Session session = Session;
            int id = Id;
            return new DocumentSignatureInfoCollection(session.Store.Read(data => data.Signatures.Where(s => s.EntryId == id).ToList())
                .Select(r => new DocumentSignatureInfo(r, session)).ToList());
        }
    }
}
