using System.Linq;
using System.Web;
using LFSO91Lib;
using Obnevio.RepositoryAccess;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// The import's form: documents the import made through the repository API get the metadata
    /// the user gave through the same connection's older API.
    /// </summary>
    public partial class MetadataWrapper
    {
        public MetadataWrapper(WARepository repo, EntryInfo[] entries, ImportProperties importProperties, object options)
            : this(entries.Select(e => (ILFHasTemplate)repo.Database.GetEntryByID(e.Id)).ToArray())
        {
        }

        public MetadataWrapper(WARepository repo, EntryInfo[] entries, ImportProperties importProperties)
            : this(repo, entries, importProperties, null)
        {
        }

        /// <summary>Applies the changes to every entry, in the request's session.</summary>
        public void UpdateMetadata(MetadataChanges newMetadata, ISessionLocale locale)
        {
            UpdateMetadata(newMetadata, new SessionCountObj(HttpContext.Current != null ? HttpContext.Current.Session : null));
        }
    }
}
