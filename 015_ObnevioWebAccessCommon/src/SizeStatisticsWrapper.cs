/*
 * Adds up counts and storage sizes over the repository entries passed to Process and hands the
 * totals to a PartialMetadataInfo under the SizeStatistics section. Process keeps only entries
 * modified after the lastRead time given to the base class and passes them to SummarizeTotals.
 * That method adds a folder's or library's recursive statistics, a document's own statistics and
 * per-page sizes, or a shortcut's count into one EntryTotals object. AddResult passes that object
 * as the section's data.
 */
using System;
using WebAcceleratorDelegation;
using Obnevio.WebAccess.WebStorage;
using Obnevio.WebAccess.Common.Metadata;
using Obnevio.WebAccess.Common.UserSettings;

namespace Obnevio.WebAccess.Common
{
    public class SizeStatisticsWrapper : MetadataSectionWrapper
    {
        /// <summary>
        /// Running totals over all processed entries. Each image, text, electronic, location,
        /// thumbnail and attachment size added for folders and documents is also added to TotalSize
        /// at the same time. CanSeeExtendedProperties only records the user's right and does not
        /// change what is summed here.
        /// </summary>
        public class EntryTotals
        {
            public EntryTotals(bool extendedProperties)
            {
                CanSeeExtendedProperties = extendedProperties;
            }

            public bool CanSeeExtendedProperties { get; set; }
            public int FolderCount { get; set; }
            public int DocumentCount { get; set; }
            public int ShortcutCount { get; set; }
            public long PageCount { get; set; }
            public long ImageCount { get; set; }
            public long ImageSize { get; set; }
            public long TextCount { get; set; }
            public long TextSize { get; set; }
            public long EdocCount { get; set; }
            public long EdocSize { get; set; }
            public long LocationCount { get; set; }
            public long LocationSize { get; set; }
            public long ThumbnailCount { get; set; }
            public long ThumbnailSize { get; set; }
            public long AttachmentCount { get; set; }
            public long AttachmentSize { get; set; }
            public long TotalSize { get; set; }
        }

        EntryTotals m_totals;

        int m_Count;

        public bool ShowLatestSigsOnly { get; set; }

        /// <summary>
        /// Constructor that takes a repository.
        /// </summary>
        public SizeStatisticsWrapper(WARepository repo) : this(repo, DateTime.MinValue)
        {
        }
        /// <summary>
        /// Constructor that takes a repository and lastRead date.
        /// </summary>
        public SizeStatisticsWrapper(WARepository repo, DateTime lastRead)
            : base(lastRead)
        {
            // The right to view extended size properties is checked once, at construction, for the
            // repository's session.
            m_totals = new EntryTotals(repo.SessionAdapter.HasAllFeatureRights(RepositoryAccess.FeatureRights.ViewSizeExtendedProperties));
            m_Count = 0;
        }

        /// <summary>
        /// Processes the given entry.
        /// </summary>
        /// <param name="_entry">the Entry</param>
        public override void Process(object _entry)
        {
            RepositoryAccess.EntryInfo entry = (RepositoryAccess.EntryInfo)_entry;
            // A null entry, or one not modified strictly after m_lastRead, is skipped. The
            // one-argument constructor passes DateTime.MinValue as lastRead. An object that is not
            // an EntryInfo makes the cast above throw InvalidCastException.
            if (entry != null && entry.LastModifiedTime > m_lastRead)
            {
                SummarizeTotals(entry);
                base.Process(entry);
            }
        }

        /// <summary>
        /// Adds to the Partial Metadata Info XML.
        /// </summary>
        /// <param name="info">Partial Metadata Info</param>
        public override void AddResult(PartialMetadataInfo info)
        {
            info.Set(MetadataSectionFlags.SizeStatistics, TotalsData);
        }

        /// <summary>
        /// Adds the statistics of the given entry to the totals.
        /// </summary>
        /// <param name="entry">the Entry</param>
        public void SummarizeTotals(RepositoryAccess.EntryInfo entry)
        {
            // A folder or library counts itself plus its descendants, since its statistics are
            // requested with recursive depth: if ChildFolderCount is 3, FolderCount grows by 4.
            if (entry.EntryType == RepositoryAccess.EntryType.Folder ||
                        entry.EntryType == RepositoryAccess.EntryType.Library)
            {
                m_totals.FolderCount += 1;
                RepositoryAccess.FolderStatistics stats = ((RepositoryAccess.FolderInfo)entry).GetStatistics((RepositoryAccess.EntryDepth)EntryDepth.Recursive);
                m_totals.FolderCount += stats.ChildFolderCount;
                m_totals.DocumentCount += stats.DocumentCount;
                m_totals.ShortcutCount += stats.ShortcutCount;

                m_totals.PageCount += stats.PageCount;
                m_totals.ImageCount += stats.ImagePageCount;
                m_totals.ImageSize += stats.ImageFileSize;
                m_totals.TotalSize += stats.ImageFileSize;

                m_totals.TextCount += stats.TextPageCount;
                m_totals.TextSize += stats.TextFileSize;
                m_totals.TotalSize += stats.TextFileSize;

                // This branch adds electronic, location, thumbnail and attachment sizes but leaves
                // LocationCount, ThumbnailCount and AttachmentCount unchanged; only documents
                // raise those counts.
                m_totals.EdocCount += stats.ElectronicFileCount;
                m_totals.EdocSize += stats.ElectronicFileSize;
                m_totals.TotalSize += stats.ElectronicFileSize;

                m_totals.LocationSize += stats.LocationFileSize;
                m_totals.TotalSize += stats.LocationFileSize;

                m_totals.ThumbnailSize += stats.ThumbnailFileSize;
                m_totals.TotalSize += stats.ThumbnailFileSize;

                m_totals.AttachmentSize += stats.AttachmentFileSize;
                m_totals.TotalSize += stats.AttachmentFileSize;
            }
            else if (entry.EntryType == RepositoryAccess.EntryType.Document)
            {
                RepositoryAccess.DocumentInfo doc = (RepositoryAccess.DocumentInfo)entry;
                RepositoryAccess.DocumentStatistics stats = doc.GetStatistics();
                m_totals.DocumentCount += 1;
                // An electronic document raises EdocCount by one. Its electronic size comes from
                // the document statistics, while image, text, location and thumbnail sizes are
                // summed page by page below.
                if (doc.IsElectronicDocument) m_totals.EdocCount += 1;

                m_totals.PageCount += stats.PageCount;
                m_totals.ImageCount += stats.ImagePageCount;
                m_totals.TextCount += stats.TextPageCount;
                m_totals.EdocSize += stats.ElecDocumentSize;
                m_totals.TotalSize += stats.ElecDocumentSize;
                m_totals.LocationCount += stats.LocationsPageCount;
                m_totals.ThumbnailCount += stats.ThumbnailCount;

                // Pages are listed only when the statistics report any, so documents with no pages
                // never open a page listing; the listing is disposed after the loop.
                if (stats.PageCount > 0)
                {
                    using (var pageInfos = doc.GetPageInfos())
                    {
                        foreach (RepositoryAccess.PageInfo pageInfo in pageInfos)
                        {
                            m_totals.ImageSize += pageInfo.ImageDataSize;
                            m_totals.TotalSize += pageInfo.ImageDataSize;
                            m_totals.TextSize += pageInfo.TextDataSize;
                            m_totals.TotalSize += pageInfo.TextDataSize;
                            m_totals.LocationSize += pageInfo.LocationsDataSize;
                            m_totals.TotalSize += pageInfo.LocationsDataSize;
                            m_totals.ThumbnailSize += pageInfo.ThumbnailDataSize;
                            m_totals.TotalSize += pageInfo.ThumbnailDataSize;

                            // Each attachment annotation on a page counts once and adds its
                            // AttachmentLength; other annotation types are ignored.
                            foreach (RepositoryAccess.AnnotationBase annotation in pageInfo.GetAnnotations())
                            {
                                if (annotation.AnnotationType == RepositoryAccess.AnnotationType.Attachment)
                                {
                                    long attachmentSize = ((RepositoryAccess.AttachmentAnnotation)annotation).AttachmentLength;
                                    m_totals.AttachmentCount += 1;
                                    m_totals.AttachmentSize += attachmentSize;
                                    m_totals.TotalSize += attachmentSize;
                                }
                            }
                        }
                    }
                }

            }
            else if (entry.EntryType == RepositoryAccess.EntryType.Shortcut)
            {
                m_totals.ShortcutCount += 1;
            }
            // Counts every entry given to SummarizeTotals, including entry types that match none
            // of the branches above.
            m_Count++;
        }
        /// <summary>
        /// Gets the EntryTotals.
        /// </summary>
        public EntryTotals TotalsData { get { return m_totals; } }
    }
}
