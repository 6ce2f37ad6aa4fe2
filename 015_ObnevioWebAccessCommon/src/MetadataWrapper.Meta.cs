using System.Linq;
using System.Web.SessionState;
using LFSO91Lib;
using Obnevio.RepositoryAccess;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// The metadata service's form: entries opened through the repository API are summarized and
    /// updated through the same connection's older API.
    /// </summary>
    public partial class MetadataWrapper : SummarizedMetadataWrapper
    {
        public MetadataWrapper(WARepository repo, EntryInfo[] entries)
            : this(entries.Select(e => (ILFHasTemplate)repo.Database.GetEntryByID(e.Id)).ToArray())
        {
        }

        /// <summary>The sections the flags ask for (MetadataSummary.MetadataInfoFlags), of the current request's session.</summary>
        public override PartialMetadataInfo SummarizeMetadata(int metadataFlags, WARepository repo, ISessionLocale locale)
        {
            return SummarizeMetadata(Has(metadataFlags, MetadataSummary.MetadataInfoFlags.Fields), Has(metadataFlags, MetadataSummary.MetadataInfoFlags.Tags),
                Has(metadataFlags, MetadataSummary.MetadataInfoFlags.Links), Has(metadataFlags, MetadataSummary.MetadataInfoFlags.LinkGroup),
                Has(metadataFlags, MetadataSummary.MetadataInfoFlags.VersionControl), Has(metadataFlags, MetadataSummary.MetadataInfoFlags.DigitalSignatures),
                false, null, RequestSession);
        }

        /// <summary>
        /// Applies the changes to every entry; lastModifiedTimes gets the flags of the sections
        /// that changed (fields, also for a template set or removed; tags; links).
        /// </summary>
        public void UpdateMetadata(MetadataChanges newMetadata, ref int lastModifiedTimes, ISessionLocale locale)
        {
            int templateColor = 0;
            UpdateMetadata(newMetadata, new SessionCountObj(RequestSession), ref templateColor);
            if ((newMetadata.fieldChanges != null && newMetadata.fieldChanges.Length > 0) || newMetadata.removeTemplate || newMetadata.newTemplateId != 0)
            {
                lastModifiedTimes |= (int)MetadataSummary.MetadataInfoFlags.Fields;
            }
            if (newMetadata.tagChanges != null && newMetadata.tagChanges.Length > 0)
            {
                lastModifiedTimes |= (int)MetadataSummary.MetadataInfoFlags.Tags;
            }
            if (newMetadata.linkChanges != null && newMetadata.linkChanges.Length > 0)
            {
                lastModifiedTimes |= (int)MetadataSummary.MetadataInfoFlags.Links;
            }
        }
    }
}
