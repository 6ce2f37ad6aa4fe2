// Stand-in for the repository client SDK: the edit state of a document.
using System.Globalization;

namespace Obnevio.RepositoryAccess
{
    public partial class DocumentInfo
    {
        /// <summary>Changes whenever the document is changed or a version is kept.</summary>
        public string ETag
        {
            get { return Record.Modified.Ticks.ToString("x", CultureInfo.InvariantCulture) + "-" + Record.Versions.Count.ToString(CultureInfo.InvariantCulture); }
        }
    }
}
