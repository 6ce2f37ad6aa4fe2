// Stand-in for the repository client SDK: manifests of documents by entry and version.
using System.Collections.Generic;

namespace Obnevio.RepositoryAccess
{
    public class DocumentManifestCollection : List<DocumentManifest>
    {
    }
}
