using Obnevio.RepositoryAccess;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Summarizes the metadata of entries (or of a version) for the metadata service: the
    /// sections that the flags (MetadataSummary.MetadataInfoFlags) ask for, each under its name.
    /// </summary>
    public abstract class SummarizedMetadataWrapper
    {
        public abstract PartialMetadataInfo SummarizeMetadata(int metadataFlags, WARepository repo, ISessionLocale locale);

        /// <summary>The browser session of the current request, whose locale and settings the sections use; null outside a request.</summary>
        protected static System.Web.SessionState.HttpSessionState RequestSession
        {
            get { return System.Web.HttpContext.Current == null ? null : System.Web.HttpContext.Current.Session; }
        }

        protected static bool Has(int metadataFlags, MetadataSummary.MetadataInfoFlags flag)
        {
            return (metadataFlags & (int)flag) != 0;
        }
    }
}
