// Stand-in for the repository client SDK: the readable contents of a document or of one of its versions.
using System.Collections.Generic;
using System.IO;

namespace Obnevio.RepositoryAccess
{
    public interface IDocumentContents
    {
        DocumentStatistics GetStatistics();
        IEnumerable<PageInfo> GetPageInfos();
        Stream ReadEdoc(out string mimeType);
    }
}
