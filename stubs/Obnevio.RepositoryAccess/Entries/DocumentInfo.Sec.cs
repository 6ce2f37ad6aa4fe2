// Stand-in for the repository client SDK: the manifest a signature of a document signs, and its latest version.
using System.IO;
using System.Linq;

namespace Obnevio.RepositoryAccess
{
    public partial class DocumentInfo
    {
        public byte[] GetManifest()
        {
            return GetManifest(null);
        }

        /// <summary>The manifest of the document as it is now, with the signatures to countersign (null: none).</summary>
        public byte[] GetManifest(System.Collections.Generic.IEnumerable<DocumentSignatureInfo> targets)
        {
            Refresh();
            byte[] edoc = Record.Edoc == null ? null : File.ReadAllBytes(Session.Store.ContentPath(Id, "edoc.bin"));
            return DocumentSignature.Manifest(Id, GetPageInfos(), Record.Edoc == null ? null : Record.Edoc.MimeType, edoc, targets);
        }

        /// <summary>The last version kept, or null.</summary>
        public DocumentVersion GetLatestVersion()
        {
            return GetVersionHistory().Cast<DocumentVersion>().LastOrDefault();
        }
    }
}
